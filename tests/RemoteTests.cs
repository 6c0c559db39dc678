/*
 * Checks remote mode against the service process that AttachmentServiceFixture starts once for
 * this class at TestSettings.ServiceAddress, with ChunkSize 1024. Some tests call AttachmentClient
 * directly. Others use a gateway forced out of local mode, so each action is forwarded over HTTP.
 * Both the service and the tests run on this machine, so files stored under the fixture's Root can
 * be read straight from disk.
 */
using System.Text;
using BribeVik.Framework;
using BribeVik.SF.Files.Attachment.Client.Contracts;

namespace BribeVik.SF.Files.Attachment.Client.Tests;

/// <summary>AttachmentClient and remote-mode forwarding against the stand-in service (ChunkSize 1024).</summary>
public class RemoteTests(AttachmentServiceFixture service) : IClassFixture<AttachmentServiceFixture>
{
    private static readonly byte[] Hello = Encoding.UTF8.GetBytes("hello");

    private static AttachmentClient Client => Dependency.Instance<AttachmentClient>.Value;

    private sealed class RemoteGateway : AttachmentControllerBase
    {
        /// <summary>
        /// Forces forwarding even though the shared settings say local mode.
        /// </summary>
        protected override bool IsLocal => false;
    }

    private readonly RemoteGateway _gateway = new();

    [Fact]
    public async Task ChunkedUpLoadFileAsync_StoresAFileSpanningSeveralChunks()
    {
        // 2500 bytes with a 1024-byte chunk size gives three chunks of 1024, 1024 and 452 bytes.
        // This exercises the ordered merge and the final size check. The random content catches
        // chunks joined in the wrong order.
        var bytes = new byte[2500];
        Random.Shared.NextBytes(bytes);

        var info = (await Client.ChunkedUpLoadFileAsync(new() { UpLoadFileInfo = new() { FileName = "big.bin", FileBytes = bytes, Folder = "大文件" } })).FileInfo;

        // The Folder given at upload shows up in the service's storage path.
        Assert.StartsWith($"{service.Root}/大文件/", info.StoredPath);
        Assert.Equal(bytes, File.ReadAllBytes(info.StoredPath));
        using var http = new HttpClient();
        // FileUrl is absolute because the fixture sets the service's BaseUrl to its own address,
        // so the service itself serves the bytes.
        Assert.Equal(bytes, await http.GetByteArrayAsync(info.FileUrl));
    }

    [Theory]
    [InlineData("", 1, "文件名不能为空")]
    [InlineData("a.txt", 0, "文件内容不能为空")]
    public async Task ChunkedUpLoadFileAsync_RefusesBeforeAnyCall(string name, int length, string message)
    {
        var error = await Assert.ThrowsAsync<EBizException>(() => Client.ChunkedUpLoadFileAsync(new() { UpLoadFileInfo = new() { FileName = name, FileBytes = new byte[length] } }));
        Assert.Equal(message, error.Message);
    }

    [Fact]
    public async Task RemoteGateway_UploadsAndFindsThroughTheService()
    {
        var info = (await _gateway.UpLoadFile(new() { UpLoadFileInfo = new() { FileName = "a.txt", FileBytes = Hello } })).FileInfo;

        // StoredPath is a path on the service side, readable here only because both run on this
        // machine.
        Assert.Equal(Hello, File.ReadAllBytes(info.StoredPath));
        Assert.StartsWith(TestSettings.ServiceAddress + "/UpLoad/", info.FileUrl);
        var found = (await _gateway.GetFileInfo(new() { FileID = info.FileID })).FileInfo;
        Assert.Equal(("a.txt", info.StoredPath), (found.FileName, found.StoredPath));
    }

    [Fact]
    public async Task RemoteGateway_ForwardsBatchListUrlArchiveAndDelete()
    {
        var batch = await _gateway.BatchUpLoadFile(new() { UpLoadFileInfos = [new() { FileName = "a.txt", FileBytes = Hello }, new() { FileName = "b.txt", FileBytes = Hello }] });
        List<Guid> ids = [.. batch.FileInfos.Select(f => f.FileID)];
        var unknown = Guid.NewGuid();

        // The order of the uploaded IDs survives the round trip, and the unknown ID is dropped.
        Assert.Equal(ids, (await _gateway.GetFileInfoList(new() { FileIDs = [.. ids, unknown] })).FileInfos.Select(f => f.FileID));
        var archived = await _gateway.ArchiveFiles(new() { FileIDs = [.. ids, unknown], DirectoryPath = "合同" });
        // Each forwarded bulk action reports the two real files as handled and only the unknown
        // Guid as not found.
        Assert.Equal((2, unknown), (archived.ArchivedCount, archived.NotFoundIDs.Single()));
        Assert.Contains("/UpLoad/合同/", (await _gateway.GetFileAccessUrl(new() { FileID = ids[0] })).FileUrl);
        var deleted = await _gateway.DeleteFiles(new() { FileIDs = [.. ids, unknown] });
        Assert.Equal((2, unknown), (deleted.DeletedCount, deleted.NotFoundIDs.Single()));
    }

    [Fact]
    public async Task BusinessErrorOfTheService_ArrivesAsEBizException()
    {
        // The service's business error comes back across HTTP as an EBizException carrying the
        // same message.
        var error = await Assert.ThrowsAsync<EBizException>(() => Client.GetFileInfoAsync(new GetFileInfoRequestType { FileID = Guid.NewGuid() }));

        Assert.Equal("文件不存在（可能已被删除）", error.Message);
    }
}
