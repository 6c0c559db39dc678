/*
 * Runs the attachment actions in local mode through LocalGateway, checking the files and sidecars
 * they leave on disk. xUnit builds a new class instance for each test, so each test gets its own
 * gateway and its own temporary root. The upload helpers feed the other tests. Rejections rely on
 * the settings asserted in LocalAttachmentTests: only .txt and .png are allowed, and the limit is
 * 1024 bytes.
 */
using System.Text;
using BribeVik.Framework;
using BribeVik.SF.Files.Attachment.Client.Contracts.Dtos;

namespace BribeVik.SF.Files.Attachment.Client.Tests;

public class GatewayTests
{
    /// <summary>
    /// A new LocalGateway draws a new Guid folder, so no test sees another test's files.
    /// </summary>
    private readonly LocalGateway _gateway = new();

    /// <summary>
    /// The default text is 5 bytes, well under the 1024-byte limit. ContentType is left empty so
    /// that the gateway has to fill it in.
    /// </summary>
    private static UpLoadFileInfoDto Item(string name, string text = "hello") => new() { FileName = name, FileBytes = Encoding.UTF8.GetBytes(text) };

    private async Task<FileInfoDto> UploadAsync(string name = "a.txt")
        => (await _gateway.UpLoadFile(new() { UpLoadFileInfo = Item(name) })).FileInfo;

    /// <summary>
    /// Gives an empty array when nothing has been written yet, because the root folder is only
    /// created on first save. Files are searched recursively so that date and archive folders count
    /// too.
    /// </summary>
    private string[] FilesOnDisk()
        => Directory.Exists(_gateway.Root) ? Directory.GetFiles(_gateway.Root, "*", SearchOption.AllDirectories) : [];

    [Fact]
    public async Task UpLoadFile_WritesFileAndSidecarUnderTheDateFolder()
    {
        var info = await UploadAsync();

        // The stored file is named by FileID plus extension, not by the uploaded name, under a
        // yyyy/MM/dd folder for today.
        var path = Path.Combine(_gateway.Root, TestSettings.Today, info.FileID + ".txt");
        Assert.Equal("hello", File.ReadAllText(path));
        Assert.True(File.Exists(path + ".meta.json"));
        Assert.Equal($"/UpLoad/{TestSettings.Today}/{info.FileID}.txt", info.FileUrl);
        // text/plain comes from the .txt extension, since Item sets no ContentType.
        Assert.Equal("text/plain", info.ContentType);
    }

    [Fact]
    public async Task BatchUpLoadFile_SavesAllOrNone()
    {
        // The first batch succeeds. It leaves two files, each with a .meta.json sidecar, so four
        // files in all.
        var saved = await _gateway.BatchUpLoadFile(new() { UpLoadFileInfos = [Item("a.txt"), Item("b.png")] });
        Assert.Equal(["a.txt", "b.png"], saved.FileInfos.Select(f => f.FileName));

        // d.exe is not whitelisted, so the whole second batch fails. c.txt must not be left
        // behind, which keeps the count at 4 rather than 6.
        await Assert.ThrowsAsync<EBizException>(() => _gateway.BatchUpLoadFile(new() { UpLoadFileInfos = [Item("c.txt"), Item("d.exe")] }));
        Assert.Equal(4, FilesOnDisk().Length);
    }

    [Fact]
    public async Task GetFileInfo_FindsAnUploadAndRefusesAnUnknownID()
    {
        var info = await UploadAsync();

        var found = (await _gateway.GetFileInfo(new() { FileID = info.FileID })).FileInfo;
        Assert.Equal(("a.txt", info.FileUrl, info.StoredPath), (found.FileName, found.FileUrl, found.StoredPath));
        // An unknown ID throws a business error here, whereas ELocalAttachment.Find gives null.
        var error = await Assert.ThrowsAsync<EBizException>(() => _gateway.GetFileInfo(new() { FileID = Guid.NewGuid() }));
        Assert.Equal("文件不存在（可能已被删除）", error.Message);
    }

    [Fact]
    public async Task GetFileInfoList_KeepsRequestOrderAndSkipsUnknownIDs()
    {
        var a = await UploadAsync("a.txt");
        var b = await UploadAsync("b.txt");

        var list = await _gateway.GetFileInfoList(new() { FileIDs = [b.FileID, Guid.NewGuid(), a.FileID] });
        // Results follow the request order (b before a), and the unknown ID in the middle is
        // dropped silently.
        Assert.Equal([b.FileID, a.FileID], list.FileInfos.Select(f => f.FileID));
    }

    [Fact]
    public async Task ArchiveFiles_MovesEachFoundFileWithItsSidecar()
    {
        var a = await UploadAsync("a.txt");
        var b = await UploadAsync("b.png");
        var unknown = Guid.NewGuid();

        // Two files are found and moved, and the unknown ID is only reported.
        var archived = await _gateway.ArchiveFiles(new() { FileIDs = [a.FileID, b.FileID, unknown], DirectoryPath = "合同" });

        Assert.Equal(2, archived.ArchivedCount);
        Assert.Equal([unknown], archived.NotFoundIDs);
        foreach (var before in new[] { a, b })
        {
            var after = (await _gateway.GetFileInfo(new() { FileID = before.FileID })).FileInfo;
            var name = before.FileID + before.Extension;
            // The archive folder is placed above a date folder that is today's, because no date is
            // passed. The file name keeps its FileID and extension.
            Assert.Equal($"{_gateway.Root}/合同/{TestSettings.Today}/{name}", after.StoredPath);
            Assert.Equal($"/UpLoad/合同/{TestSettings.Today}/{name}", after.FileUrl);
            // The old file and its sidecar must both be gone, not copied.
            Assert.False(File.Exists(before.StoredPath));
            Assert.False(File.Exists(before.StoredPath + ".meta.json"));
        }
    }

    [Theory]
    [InlineData("../../etc", "etc/")]
    [InlineData("..", "")]
    public async Task ArchiveFiles_CleansTheFolderName(string directoryPath, string expectedFolder)
    {
        var info = await UploadAsync();

        await _gateway.ArchiveFiles(new() { FileIDs = [info.FileID], DirectoryPath = directoryPath });

        var after = (await _gateway.GetFileInfo(new() { FileID = info.FileID })).FileInfo;
        Assert.Equal($"{_gateway.Root}/{expectedFolder}{TestSettings.Today}/{info.FileID}.txt", after.StoredPath);
    }

    [Fact]
    public async Task DeleteFiles_DeletesFileAndSidecarAndReportsUnknownIDs()
    {
        var info = await UploadAsync();
        var unknown = Guid.NewGuid();

        var deleted = await _gateway.DeleteFiles(new() { FileIDs = [info.FileID, unknown] });

        Assert.Equal(1, deleted.DeletedCount);
        Assert.Equal([unknown], deleted.NotFoundIDs);
        // File and sidecar are both removed. Only files are counted, so empty date folders may
        // remain.
        Assert.Empty(FilesOnDisk());
    }

    [Fact]
    public async Task GetFileAccessUrl_GivesTheFileUrl()
    {
        var info = await UploadAsync();

        Assert.Equal(info.FileUrl, (await _gateway.GetFileAccessUrl(new() { FileID = info.FileID })).FileUrl);
    }

    [Theory]
    [InlineData(" ", 1, "文件名不能为空")]
    [InlineData("a.txt", 0, "文件流不能为空")]
    [InlineData("noext", 1, "文件名缺少后缀，无法识别文件类型")]
    [InlineData("a.exe", 1, "不支持的文件类型：.exe")]
    [InlineData("a.txt", 1025, "文件大小超过限制（0.0MB），当前 1025 字节")]
    public async Task UpLoadFile_RefusesABadUploadBeforeWriting(string name, int length, string message)
    {
        var error = await Assert.ThrowsAsync<EBizException>(() => _gateway.UpLoadFile(new() { UpLoadFileInfo = new() { FileName = name, FileBytes = new byte[length] } }));

        Assert.Equal(message, error.Message);
        Assert.Empty(FilesOnDisk());
    }

    /// <summary>
    /// The extension arrives with its leading dot.
    /// </summary>
    private sealed class ExeOnlyGateway : LocalGateway
    {
        protected override void ValidateUpload(UpLoadFileInfoDto info, string extension)
        {
            if (extension != ".exe") throw new EBizException("只收 exe");
        }
    }

    /// <summary>
    /// The override replaces the built-in checks rather than adding to them. .exe passes although
    /// the settings whitelist lacks it, and .txt now fails.
    /// </summary>
    [Fact]
    public async Task ValidateUpload_OverrideReplacesTheBuiltInRules()
    {
        var gateway = new ExeOnlyGateway();

        var saved = await gateway.UpLoadFile(new() { UpLoadFileInfo = Item("a.exe") });
        Assert.Equal(".exe", saved.FileInfo.Extension);
        var error = await Assert.ThrowsAsync<EBizException>(() => gateway.UpLoadFile(new() { UpLoadFileInfo = Item("a.txt") }));
        Assert.Equal("只收 exe", error.Message);
    }

    [Fact]
    public async Task GetFileInfo_FindsAFileWhoseSidecarIsNotJson()
    {
        var info = await UploadAsync();
        // Overwriting the sidecar with text that is not JSON simulates corrupt metadata.
        await File.WriteAllTextAsync(info.StoredPath + ".meta.json", "not json");

        var found = (await _gateway.GetFileInfo(new() { FileID = info.FileID })).FileInfo;
        // The file is still found. The original name "a.txt" is lost, though: the name falls back
        // to the stored FileID plus extension, and the content type again follows the extension.
        Assert.Equal((info.FileID + ".txt", "text/plain"), (found.FileName, found.ContentType));
    }
}
