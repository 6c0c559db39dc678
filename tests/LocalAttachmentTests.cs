/*
 * Calls the static ELocalAttachment store directly and checks the EAttachmentSetting values that
 * every other test class relies on. These tests share one root (test-files under the working
 * directory) instead of a per-test folder, so each one asserts only on the IDs it created.
 * DefaultAllowedExtensions is static and shared, so the test that changes it restores it in a
 * finally block.
 */
using System.Text;
using BribeVik.Framework;

namespace BribeVik.SF.Files.Attachment.Client.Tests;

/// <summary>ELocalAttachment and the settings it reads (tests/appsettings.json, Attachment__Service from the environment).</summary>
public class LocalAttachmentTests
{
    /// <summary>
    /// Five bytes, under the 1024-byte limit.
    /// </summary>
    private static readonly byte[] Hello = Encoding.UTF8.GetBytes("hello");

    [Fact]
    public void Settings_ReadTheAttachmentSectionWithEnvironmentOverridesAndDefaults()
    {
        // Local mode is on even though Service is set. Service matches TestSettings.ServiceAddress
        // only because the module initializer set Attachment__Service before anything read the
        // settings; the double underscore is .NET's environment form of Attachment:Service.
        Assert.True(EAttachmentSetting.IsLocal);
        Assert.Equal(Path.Combine(Directory.GetCurrentDirectory(), "test-files"), EAttachmentSetting.RootFullPath);
        Assert.Equal("/UpLoad", EAttachmentSetting.UrlPrefix);
        // An empty BaseUrl keeps URLs relative, such as /UpLoad/yyyy/MM/dd/{id}.txt.
        Assert.Equal(string.Empty, EAttachmentSetting.BaseUrl);
        Assert.Equal(TestSettings.ServiceAddress, EAttachmentSetting.Service);
        Assert.Equal(1024, EAttachmentSetting.MaxBytes);
        Assert.Equal(new HashSet<string> { ".txt", ".png" }, EAttachmentSetting.AllowedExtensions);
    }

    [Fact]
    public async Task SaveAsync_Find_FindMany()
    {
        var a = await ELocalAttachment.SaveAsync(Hello, "a.txt", fileSource: "合同");
        var b = await ELocalAttachment.SaveAsync(Hello, "b.png");

        // Find returns the original name and the fileSource given at save, and AppCode falls back
        // to "DEFAULT" when none is passed.
        Assert.Equal(("a.txt", "合同", "DEFAULT"), (ELocalAttachment.Find(a.FileID).FileName, ELocalAttachment.Find(a.FileID).FileSource, a.AppCode));
        Assert.Null(ELocalAttachment.Find(Guid.NewGuid()));
        // FindMany keeps the request order and skips the unknown ID, like the gateway's list
        // action.
        Assert.Equal([b.FileID, a.FileID], ELocalAttachment.FindMany([b.FileID, Guid.NewGuid(), a.FileID]).Select(f => f.FileID));
    }

    [Fact]
    public async Task ReadBytesAsync_ReadsTheStoredBytes()
    {
        var info = await ELocalAttachment.SaveAsync(Hello, "a.txt");

        Assert.Equal(Hello, await ELocalAttachment.ReadBytesAsync(info.FileID));
        // A missing ID gives null bytes rather than an exception.
        Assert.Null(await ELocalAttachment.ReadBytesAsync(Guid.NewGuid()));
    }

    [Fact]
    public async Task GetLocalPathAndGetUrl_PointAtTheStoredFile()
    {
        var info = await ELocalAttachment.SaveAsync(Hello, "a.txt");

        // GetLocalPath is an absolute path under RootFullPath. GetUrl is UrlPrefix, then the date
        // folder, then the ID plus extension.
        Assert.Equal(Path.Combine(EAttachmentSetting.RootFullPath, TestSettings.Today, info.FileID + ".txt"), ELocalAttachment.GetLocalPath(info.FileID));
        Assert.Equal($"/UpLoad/{TestSettings.Today}/{info.FileID}.txt", ELocalAttachment.GetUrl(info.FileID));
    }

    [Fact]
    public async Task Delete_RemovesTheFileOnce()
    {
        var info = await ELocalAttachment.SaveAsync(Hello, "a.txt");
        var path = ELocalAttachment.GetLocalPath(info.FileID);

        Assert.True(ELocalAttachment.Delete(info.FileID));
        Assert.False(File.Exists(path) || File.Exists(path + ".meta.json"));
        // The second call finds nothing and returns false, so Delete reports whether anything was
        // removed.
        Assert.False(ELocalAttachment.Delete(info.FileID));
    }

    [Fact]
    public async Task Archive_MovesTheFileUnderFolderAndDate()
    {
        var info = await ELocalAttachment.SaveAsync(Hello, "a.txt");
        var oldPath = ELocalAttachment.GetLocalPath(info.FileID);

        // An explicit date decides the date folder, here 2020/01/02, instead of today.
        var archived = ELocalAttachment.Archive(info.FileID, "合同", new DateTime(2020, 1, 2));

        // StoredPath is relative here (test-files/...), while GetLocalPath gives the absolute
        // form.
        Assert.Equal($"test-files/合同/2020/01/02/{info.FileID}.txt", archived.StoredPath);
        // Lookup by ID still works after the move, so the store tracks the new location.
        Assert.Equal(Hello, await ELocalAttachment.ReadBytesAsync(info.FileID));
        Assert.False(File.Exists(oldPath) || File.Exists(oldPath + ".meta.json"));
        Assert.Null(ELocalAttachment.Archive(Guid.NewGuid(), "合同"));
    }

    [Fact]
    public async Task SaveAsync_TakesTheWhitelistPerCallThenDefaultThenSettings()
    {
        try
        {
            // Precedence is traced step by step. A per-call list lets .pdf through. Without one,
            // the settings list (.txt/.png) rejects it.
            await ELocalAttachment.SaveAsync(Hello, "a.pdf", allowedExtensions: new HashSet<string> { ".pdf" });
            await Assert.ThrowsAsync<EBizException>(() => ELocalAttachment.SaveAsync(Hello, "a.pdf"));

            // Once a default is set, it replaces the settings list instead of merging with it:
            // .pdf passes, .txt fails, and a per-call list still wins over the default.
            ELocalAttachment.DefaultAllowedExtensions = new HashSet<string> { ".pdf" };
            await ELocalAttachment.SaveAsync(Hello, "a.pdf");
            await Assert.ThrowsAsync<EBizException>(() => ELocalAttachment.SaveAsync(Hello, "a.txt"));
            await ELocalAttachment.SaveAsync(Hello, "a.txt", allowedExtensions: new HashSet<string> { ".txt" });
        }
        finally
        {
            // Reset to null so that later tests fall back to the settings whitelist again.
            ELocalAttachment.DefaultAllowedExtensions = null;
        }
    }
}
