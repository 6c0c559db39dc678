/*
 * Static entry point for in-process local attachment storage: every call builds a fresh LocalStore
 * through Store and delegates to it. Only SaveAsync passes a per-call extension whitelist. The
 * lookup, read, path, URL, delete and archive methods pass null, so their store uses
 * DefaultAllowedExtensions or the configured set. Every other LocalOptions value keeps its
 * EAttachmentSetting default.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BribeVik.Framework;
using BribeVik.SF.Files.Attachment.Client.Contracts.Dtos;

namespace BribeVik.SF.Files.Attachment.Client;

/// <summary>
/// 宿主进程内直接操作本机文件存储的附件门面。
/// </summary>
/// <remarks>
/// <para>与 <see cref="AttachmentClient"/> 不同，本类不经网络调用，直接读写本地存储。</para>
/// <para>扩展名白名单优先取单次调用传入的 allowedExtensions，其次 <see cref="DefaultAllowedExtensions"/>，最后退回 <see cref="EAttachmentSetting.AllowedExtensions"/>。</para>
/// </remarks>
public static class ELocalAttachment
{
    /// <summary>上传默认扩展名白名单（<c>null</c> 时退回 <see cref="EAttachmentSetting.AllowedExtensions"/>；单次上传传入的 allowedExtensions 优先）。</summary>
    public static IReadOnlySet<string> DefaultAllowedExtensions { get; set; }

    /// <summary>本地保存字节内容。</summary>
    /// <param name="bytes">文件字节流。</param>
    /// <param name="fileName">文件名。</param>
    /// <param name="folder">目录名称。</param>
    /// <param name="fileSource">文件来源；缺省空串。</param>
    /// <param name="appCode">应用代码。</param>
    /// <param name="allowedExtensions">本次上传的扩展名白名单。</param>
    /// <returns>文件信息。</returns>
    public static Task<FileInfoDto> SaveAsync(byte[] bytes, string fileName, string folder = null, string fileSource = null, string appCode = "DEFAULT", IReadOnlySet<string> allowedExtensions = null)
    {
        // The name and content checks run here, before any store is built.
        if (string.IsNullOrWhiteSpace(fileName)) throw new EBizException("文件名不能为空");
        if (bytes is null || bytes.Length == 0) throw new EBizException("文件流不能为空");
        // A null fileSource becomes an empty string before the DTO is built, while folder stays
        // null if none is given. The current local time goes to the store alongside the DTO.
        return Store(allowedExtensions).SaveAsync(new()
        {
            FileName = fileName,
            FileBytes = bytes,
            Folder = folder,
            FileSource = fileSource ?? string.Empty,
            AppCode = appCode
        }, DateTime.Now);
    }

    /// <summary>查询单个文件记录（仅本地）。</summary>
    public static FileInfoDto Find(Guid fileID) => Store(null).FindCore(fileID)?.Info;

    /// <summary>批量查询文件记录（仅本地）。</summary>
    public static IReadOnlyList<FileInfoDto> FindMany(IEnumerable<Guid> fileIDs)
    {
        List<FileInfoDto> result = new List<FileInfoDto>();
        // A null ID sequence is treated as empty, giving an empty list.
        foreach (var fileID in fileIDs ?? Array.Empty<Guid>())
        {
            var hit = Store(null).FindCore(fileID);
            // IDs with no record are skipped, so the result can be shorter than the input; it
            // keeps the input order of the IDs that were found.
            if (hit is not null) result.Add(hit.Value.Info);
        }
        return result;
    }

    /// <summary>读取文件字节（仅本地）。</summary>
    public static Task<byte[]> ReadBytesAsync(Guid fileID) => Store(null).ReadBytesAsync(fileID);

    /// <summary>本地绝对路径（仅本地）。</summary>
    public static string GetLocalPath(Guid fileID) => Store(null).FindCore(fileID)?.FullPath;

    /// <summary>对外访问链接。</summary>
    public static string GetUrl(Guid fileID) => Store(null).FindCore(fileID)?.Info.FileUrl;

    /// <summary>删除文件（本地）。</summary>
    public static bool Delete(Guid fileID) => Store(null).Delete(fileID);

    /// <summary>归档文件（本地）。</summary>
    public static FileInfoDto Archive(Guid fileID, string folder, DateTime? createTime = null)
        => Store(null).ArchiveCore(fileID, folder, createTime);

    /// <summary>
    /// The whitelist is resolved on each call: the explicit argument first, then
    /// DefaultAllowedExtensions, then the configured set. A later change to
    /// DefaultAllowedExtensions therefore affects the next call. For example, SaveAsync with null
    /// allowedExtensions and DefaultAllowedExtensions set to {".pdf"} builds a store whose
    /// whitelist is {".pdf"}.
    /// </summary>
    private static LocalStore Store(IReadOnlySet<string> allowedExtensions) => new(new LocalOptions
    {
        AllowedExtensions = allowedExtensions ?? DefaultAllowedExtensions ?? EAttachmentSetting.AllowedExtensions
    });
}
