/*
 * Stores uploaded files on local disk under a configured root, each named by a fresh GUID plus its
 * lowercased extension, with a JSON sidecar beside it holding the upload metadata. SaveAsync
 * writes the file and then its sidecar. Every lookup, delete, read and archive goes through
 * FindCore, which searches the whole root for "{id}.*" and rebuilds a FileInfoDto from the disk
 * file and its sidecar. The only field is the options, so the disk is the only state shared
 * between calls. ArchiveCore moves a file and its sidecar under a sanitized folder subtree. The
 * request methods wrap these calls, raise EBizException for business errors and call BizResult on
 * the response before returning it.
 */
using System.Text.Json;
using BribeVik.Framework;
using BribeVik.Framework.Application.Contracts;
using BribeVik.Framework.Config;
using BribeVik.SF.Files.Attachment.Client.Contracts;
using BribeVik.SF.Files.Attachment.Client.Contracts.Dtos;

namespace BribeVik.SF.Files.Attachment.Client;

/// <summary>
/// 文件的"数据库"：用文件系统 + 旁路 .meta.json 存元数据，把文件对应到一个不会变的 GUID 上。
/// GUID 是文件的唯一标识、永远不会变；文件在磁盘上的物理位置却可能被归档到文件目录下。
///
/// 磁盘结构示例（一行 = 文件 + 它的合并元数据出处）：
///   {Root}/2026/05/14/{id}.jpg                            ← 上传时落盘，主文件
///   {Root}/2026/05/14/{id}.jpg.meta.json                  ← 上传时写元数据
///   {Root}/合同目录/2026/05/14/{id}.jpg                   ← 归档后搬到目录下
///   {Root}/合同目录/2026/05/14/{id}.jpg.meta.json
///
/// 设计要点：
///   1. 查询按文件名格式直接定位：{id}.* → {Root}/**/{id}.* ;
///   2. 元数据存在 .meta.json 旁路文件里，避免维护数据库 / SQLite 等持久层；
///   3. 归档仅在文件目录下新建子目录，不改 FileID。
/// </summary>
internal sealed class LocalStore
{
    /// <summary>
    /// Supplies the root, base URL, URL prefix, size limit, extension whitelist and validation hook
    /// that the methods below read on every call.
    /// </summary>
    private readonly LocalOptions _options;

    internal LocalStore(LocalOptions options) => _options = options;

    // ***************************************************************************

    internal async Task<UpLoadFileResponseType> UpLoadFileAsync(UpLoadFileRequestType request)
    {
        // A null request and a null UpLoadFileInfo both reach EnsureInfo as null and fail the same
        // way.
        var info = request?.UpLoadFileInfo;
        EnsureInfo(info);
        // No written list is passed, so a single upload is not rolled back. The same timestamp
        // picks the date folder and becomes the sidecar's CreateTime.
        var entity = await SaveAsync(info!, DateTime.Now);

        var response = new UpLoadFileResponseType { FileInfo = entity };
        response.BizResult();
        return response;
    }

    internal async Task<BatchUpLoadFileResponseType> BatchUpLoadFileAsync(BatchUpLoadFileRequestType request)
    {
        // A null request or a null list counts as empty and is rejected before anything is
        // written.
        var list = request?.UpLoadFileInfos ?? [];
        if (list.Count == 0) throw new EBizException("请选择要上传的文件");
        // Null items are rejected before any write. Extension and size checks run later, inside
        // SaveAsync, so a bad later item can fail after earlier items are already on disk; the
        // catch below removes those.
        foreach (var item in list) EnsureInfo(item);

        // Collects the main-file and sidecar paths in the order SaveAsync writes them, so the
        // rollback knows exactly what this batch created.
        var written = new List<string>();
        var results = new List<FileInfoDto>();
        try
        {
            // Each item reads DateTime.Now separately, so items in one batch can land in different
            // date folders if the clock crosses a day boundary.
            foreach (var info in list)
                results.Add(await SaveAsync(info, DateTime.Now, written));
        }
        catch
        {
            // 批量里任意一个文件失败 → 把已经写成功的文件也回滚掉。
            // 语义是“全成 or 全败”，避免批量被写了一半的幽灵文件。
            foreach (var path in written) TryDelete(path);
            // The original exception is rethrown after cleanup. TryDelete swallows IO errors, so a
            // failed cleanup cannot replace it.
            throw;
        }

        var response = new BatchUpLoadFileResponseType { FileInfos = results };
        response.BizResult();
        return response;
    }

    internal GetFileInfoResponseType GetFileInfo(GetFileInfoRequestType request)
    {
        // A null request becomes Guid.Empty, which FindCore treats as not found.
        var entity = FindCore(request?.FileID ?? Guid.Empty)?.Info
                     ?? throw new EBizException("文件不存在（可能已被删除）");

        var response = new GetFileInfoResponseType { FileInfo = entity };
        response.BizResult();
        return response;
    }

    internal GetFileInfoListResponseType GetFileInfoList(GetFileInfoListRequestType request)
    {
        var items = new List<FileInfoDto>();
        // Missing IDs are skipped without error. Results keep the request order, and a repeated ID
        // appears once per occurrence.
        foreach (var id in request?.FileIDs ?? [])
        {
            var found = FindCore(id);
            if (found != null) items.Add(found.Value.Info);
        }

        var response = new GetFileInfoListResponseType { FileInfos = items };
        response.BizResult();
        return response;
    }

    internal ArchiveFilesResponseType ArchiveFiles(ArchiveFilesRequestType request)
    {
        // FileDirectoryID is only echoed back. The target location comes from DirectoryPath alone.
        var response = new ArchiveFilesResponseType { FileDirectoryID = request?.FileDirectoryID };
        foreach (var fileID in request?.FileIDs ?? [])
        {
            // Passing a null time keeps each file's original upload date in its new path. A
            // repeated ID counts as archived twice, because the second call finds the file already
            // in place. An IO exception stops the loop, and files moved before it stay moved.
            if (ArchiveCore(fileID, request.DirectoryPath, null) == null) response.NotFoundIDs.Add(fileID);
            else response.ArchivedCount++;
        }

        response.BizResult();
        return response;
    }

    internal DeleteFilesResponseType DeleteFiles(DeleteFilesRequestType request)
    {
        var response = new DeleteFilesResponseType();
        foreach (var fileID in request?.FileIDs ?? [])
        {
            // A repeated ID is reported as not found on its second occurrence, because the first
            // one already removed the file.
            if (Delete(fileID)) response.DeletedCount++;
            else response.NotFoundIDs.Add(fileID);
        }

        response.BizResult();
        return response;
    }

    internal GetFileAccessUrlResponseType GetFileAccessUrl(GetFileAccessUrlRequestType request)
    {
        var entity = FindCore(request?.FileID ?? Guid.Empty)?.Info
                     ?? throw new EBizException("文件不存在（可能已被删除）");

        // The URL is rebuilt from the file's current disk location, so it changes after the file
        // is archived.
        var response = new GetFileAccessUrlResponseType { FileUrl = entity.FileUrl };
        response.BizResult();
        return response;
    }

    // ---------------------------------------------------------------------------
    //  底层能力（服务类用，同样不暴露；"下载"这类不是客户端接口的功能也走这里）
    // ---------------------------------------------------------------------------

    /// <summary>把文件写入文件系统，同时落一份元数据；返回对应的文件实体。</summary>
    internal async Task<FileInfoDto> SaveAsync(UpLoadFileInfoDto info, DateTime now, List<string>? written = null)
    {
        // GetExtension takes only the last segment, so "a.tar.gz" gives ".gz". Lowercasing lets
        // ".JPG" match a ".jpg" whitelist entry.
        var extension = (Path.GetExtension(info.FileName) ?? string.Empty).ToLowerInvariant();
        // Runs before any disk write, so a rejected upload leaves nothing behind.
        Validate(info, extension);

        // A new GUID for every save. The GUID in the disk name is the only key FindCore uses to
        // find the file again.
        var fileID = Guid.NewGuid();
        // For example, Folder "contracts" gives "contracts/{yyyy}/{MM}/{dd}", and a blank Folder
        // gives the date part alone.
        var subPath = BuildSubPath(info.Folder, now);
        var storedFileName = fileID + extension;

        // Disk writes use the resolved root, but StoredPath below is built from the raw configured
        // Root.
        var dir = Path.Combine(EAppEnvironment.ResolvePath(_options.Root), subPath);
        Directory.CreateDirectory(dir);
        var fullPath = Path.Combine(dir, storedFileName);
        await File.WriteAllBytesAsync(fullPath, info.FileBytes!);
        written?.Add(fullPath);

        // 元数据落到 .meta.json 旁路文件，避免维护数据库 / SQLite 等持久层。
        var meta = new LocalFileMeta
        {
            FileID = fileID,
            FileName = info.FileName,
            ContentType = string.IsNullOrWhiteSpace(info.ContentType)
                ? GuessContentType(extension)
                : info.ContentType!,
            FileSource = info.FileSource ?? string.Empty,
            AppCode = info.AppCode ?? string.Empty,
            // 大小以真实字节数为准。
            FileSizeBytes = info.FileBytes!.Length,
            CreateTime = now,
            Folder = info.Folder ?? string.Empty
        };
        // The sidecar must stay in the same directory as the main file under the same name plus
        // ".meta.json"; FindCore and ArchiveCore derive its path this way.
        var metaPath = MetaPathOf(fullPath);
        await File.WriteAllTextAsync(metaPath, JsonSerializer.Serialize(meta, MetaJson));
        written?.Add(metaPath);

        // StoredPath 以配置的 Root 拼接，不使用解析后的绝对路径。
        var stored = Path.Combine(_options.Root, subPath, storedFileName).Replace('\\', '/');

        // UrlPrefix 是静态挂载的相对 URL 前缀（例如 /Resources/Files）。
        // FileUrl = BaseUrl + 路径相对片段；若未挂载对应的静态文件服务，落盘成功但 URL 404 —— 调用方自行保证挂载。
        var urlPath = _options.UrlPrefix.TrimEnd('/') + '/' + subPath.Replace('\\', '/') + '/' + storedFileName;

        // FileSize is in KB, rounded up: 1500 bytes gives 1.46, stored as 2; exactly 1024 bytes
        // gives 1.
        return new FileInfoDto
        {
            FileID      = fileID,
            FileName    = meta.FileName,
            FileUrl     = _options.BaseUrl.TrimEnd('/') + urlPath,
            StoredPath  = stored,
            Extension   = extension,
            FileSize    = (long)Math.Ceiling(info.FileBytes.Length / 1024m),
            ContentType = meta.ContentType,
            Remark      = string.Empty,
            FileDirectoryID = null,                             // 新上传默认无归档目录
            Status = 1,                                         // 暂存
            ArchiveTime = now,
            AppCode = string.IsNullOrWhiteSpace(meta.AppCode) ? "DEFAULT" : meta.AppCode,
            FileSource = meta.FileSource,
            StorageType = "LocalPath",
            // 上传人/修改人由调用方填；存根不绑定用户上下文（GUID.Empty、空串）。
            CreateBy = string.Empty, CreateID = Guid.Empty, CreateTime = now,
            UpdateBy = string.Empty, UpdateID = Guid.Empty, UpdateTime = now
        };
    }

    /// <summary>按 GUID 在文件系统里查找，同时返回磁盘绝对路径与实体。</summary>
    internal (string FullPath, FileInfoDto Info)? FindCore(Guid fileID)
    {
        // Guid.Empty is never assigned to a saved file, so it short-circuits to not found.
        if (fileID == Guid.Empty) return null;

        // 文件名格式即定位键 → 整库搜 {id}.* （跳过 .meta.json）。
        var root = EAppEnvironment.ResolvePath(_options.Root);
        // Before the first upload the root may not exist. This returns not found instead of
        // letting EnumerateFiles throw.
        if (!Directory.Exists(root)) return null;

        // Scans the whole tree on every lookup. The sidecar also matches "{id}.*" and is filtered
        // out. If more than one main file matches, the first one enumerated wins, and the API does
        // not fix that order.
        var match = Directory.EnumerateFiles(root, fileID + ".*", SearchOption.AllDirectories)
            .FirstOrDefault(p => !p.EndsWith(".meta.json", StringComparison.OrdinalIgnoreCase));
        if (match == null) return null;

        // A missing or unparsable sidecar yields an empty meta, so the name, content type and
        // time fall back to the disk name, a guess from the extension and the file creation
        // time.
        var meta = ReadMeta(MetaPathOf(match));

        // Uses forward slashes so the same relative path works for both the URL and StoredPath on
        // any OS.
        var relativePath = Path.GetRelativePath(root, match).Replace('\\', '/');
        var fileName = string.IsNullOrWhiteSpace(meta.FileName) ? Path.GetFileName(match) : meta.FileName;
        var extension = Path.GetExtension(match).ToLowerInvariant();
        // Size comes from the actual file length, not from the sidecar, using the same
        // round-up-to-KB rule as SaveAsync.
        var size = (long)Math.Ceiling(new FileInfo(match).Length / 1024m);
        var ctype = string.IsNullOrWhiteSpace(meta.ContentType)
            ? GuessContentType(extension)
            : meta.ContentType;
        var urlPath = _options.UrlPrefix.TrimEnd('/') + '/' + relativePath;
        // A default CreateTime means the sidecar was missing or unreadable, so the filesystem
        // creation time is used.
        var createTime = meta.CreateTime == default ? File.GetCreationTime(match) : meta.CreateTime;
        // The sidecar's Folder is not read back here. FileDirectoryID is always null and Status is
        // always 1, even after archiving.
        var entity = new FileInfoDto
        {
            FileID      = fileID,
            FileName    = fileName,
            FileUrl     = _options.BaseUrl.TrimEnd('/') + urlPath,
            StoredPath  = Path.Combine(_options.Root, relativePath).Replace('\\', '/'),
            Extension   = extension,
            FileSize    = size,
            ContentType = ctype,
            Remark      = string.Empty,
            FileDirectoryID = null,
            Status = 1,
            ArchiveTime = createTime,
            AppCode = string.IsNullOrWhiteSpace(meta.AppCode) ? "DEFAULT" : meta.AppCode,
            FileSource = meta.FileSource ?? string.Empty,
            StorageType = "LocalPath",
            CreateBy = string.Empty, CreateID = Guid.Empty,
            CreateTime = createTime,
            UpdateBy = string.Empty, UpdateID = Guid.Empty,
            UpdateTime = createTime
        };

        // The full path is returned with the entity so Delete, ReadBytesAsync and ArchiveCore act
        // on this match without searching again.
        return (match, entity);
    }

    /// <summary>读取文件字节；不存在返回 null。供"下载"类非客户端接口使用。</summary>
    internal async Task<byte[]?> ReadBytesAsync(Guid fileID)
    {
        var found = FindCore(fileID);
        return found == null ? null : await File.ReadAllBytesAsync(found.Value.FullPath);
    }

    /// <summary>按 GUID 删除文件及元数据；返回 true=已删除，false=本就不存在。</summary>
    internal bool Delete(Guid fileID)
    {
        var found = FindCore(fileID);
        if (found == null) return false;

        // The main file is removed first, then the sidecar. A main file that cannot be removed
        // throws, so it is not counted as deleted.
        File.Delete(found.Value.FullPath);
        // A leftover sidecar does no harm to lookups, because FindCore skips ".meta.json" matches.
        TryDelete(MetaPathOf(found.Value.FullPath));
        return true;
    }

    /// <summary>
    /// 把文件在文件系统里从当前目录移动到"文件目录"对应的子目录下。
    /// 主文件 + .meta.json 一起搬，所以 FindCore 仍然按 GUID 能定位回来，FileID 不变、FileUrl 跟着新路径走。
    /// 文件不存在返回 null；目标位置已有同名文件时不再搬动主文件。
    /// </summary>
    internal FileInfoDto? ArchiveCore(Guid fileID, string? folder, DateTime? time)
    {
        var found = FindCore(fileID);
        if (found == null) return null;

        var (oldPath, entity) = found.Value;

        var metaPath = MetaPathOf(oldPath);
        var meta = ReadMeta(metaPath);

        // The date comes from the explicit time first, then the sidecar's CreateTime, then the
        // file's creation time. So archiving keeps the upload's yyyy/MM/dd under the new folder.
        var createTime = time ?? (meta.CreateTime == default ? File.GetCreationTime(oldPath) : meta.CreateTime);
        var newSubPath = BuildSubPath(folder, createTime);
        var newDir = Path.Combine(EAppEnvironment.ResolvePath(_options.Root), newSubPath);

        var newPath = Path.Combine(newDir, Path.GetFileName(oldPath));
        // If the file is already in place, nothing changes, so repeating an archive is harmless. A
        // null folder targets the date-only path, which moves an archived file back out of its
        // folder.
        if (string.Equals(Path.GetFullPath(oldPath), Path.GetFullPath(newPath), StringComparison.OrdinalIgnoreCase))
            return entity;

        Directory.CreateDirectory(newDir);

        var moved = false;
        // An existing file at the target is not overwritten. moved stays false and the source file
        // stays where it is.
        if (!File.Exists(newPath))
        {
            File.Move(oldPath, newPath);
            moved = true;
        }

        // A new sidecar is written only if one existed, and it is written at the target even when
        // the main file was not moved.
        if (File.Exists(metaPath))
        {
            meta.Folder = folder ?? string.Empty;
            File.WriteAllText(MetaPathOf(newPath), JsonSerializer.Serialize(meta, MetaJson));
            // 主文件已搬走 → 旧 meta.json 没有意义，清掉以免悬挂。
            if (moved) TryDelete(metaPath);
        }

        // Searches again so the returned URL and StoredPath reflect the new location.
        return FindCore(fileID)?.Info;
    }

    // ---------------------------------------------------------------------------

    /// <summary>
    /// 校验上传请求本身（文件名 / 字节 / 扩展名非空、白名单、大小）。
    /// 业务上非法的输入抛 <see cref="EBizException"/> 走统一业务错误。
    /// </summary>
    /// <param name="info">真实上传内容。</param>
    /// <param name="extension">由 <paramref name="info"/>.<c>FileName</c> 截取出来、已小写化的扩展名（带点，如 ".jpg"）。</param>
    /// <param name="maxBytes">单文件允许的最大字节数，超过抛 <see cref="EBizException"/>。</param>
    /// <param name="allowedExtensions">允许的扩展名集合（形如 ".jpg"）；空集合表示不限。</param>
    /// <exception cref="EBizException">文件名为空 / 文件字节为空 / 扩展名缺失 / 扩展名不在白名单 / 文件超出大小限制。</exception>
    internal static void EnsureBasic(UpLoadFileInfoDto info, string extension, long maxBytes,
        IReadOnlySet<string> allowedExtensions)
    {
        // 业务字段非空。
        if (string.IsNullOrWhiteSpace(info.FileName))
            throw new EBizException("文件名不能为空");

        // Catches both null and zero-length content.
        if (info.FileBytes is not { Length: > 0 })
            throw new EBizException("文件流不能为空");

        // A name with no dot, or one ending in a dot such as "file.", has an empty extension and
        // is rejected here.
        if (string.IsNullOrEmpty(extension))
            throw new EBizException("文件名缺少后缀，无法识别文件类型");
        // An empty set allows every extension. Matching uses the set's own comparer against the
        // lowercased extension.
        if (allowedExtensions.Count > 0 && !allowedExtensions.Contains(extension))
            throw new EBizException($"不支持的文件类型：{extension}");

        // The message shows the limit in MB to one decimal place: a maxBytes of 10485760 shows as
        // "10.0MB".
        if (info.FileBytes!.Length > maxBytes)
            throw new EBizException($"文件大小超过限制（{(double)maxBytes / 1024 / 1024:F1}MB），当前 {info.FileBytes.Length} 字节");
    }

    /// <summary>
    /// 校验一次上传请求整体是否可以放行：
    /// 未开启 <see cref="LocalOptions.SkipBuiltInValidation"/> 时先跑基本校验（文件名 / 字节 / 后缀 / 大小），
    /// 随后调用 <see cref="LocalOptions.ValidateUpload"/> 钩子，钩子抛出的异常原样放行。
    /// </summary>
    private void Validate(UpLoadFileInfoDto info, string extension)
    {
        // The skip flag turns off every built-in check, including the empty-content check. The
        // hook below still runs.
        if (!_options.SkipBuiltInValidation)
            EnsureBasic(info, extension, _options.MaxBytes, _options.AllowedExtensions);

        // The hook receives the lowercased extension, and any exception it throws reaches the
        // caller unchanged.
        _options.ValidateUpload?.Invoke(info, extension);
    }

    private static void EnsureInfo(UpLoadFileInfoDto? info)
    {
        if (info == null) throw new EBizException("上传内容不能为空");
    }

    /// <summary>元数据旁路文件路径：`{file}.meta.json`（与主文件同目录同名）。</summary>
    private static string MetaPathOf(string filePath) => filePath + ".meta.json";

    /// <summary>读取元数据旁路文件；不存在或不是合法 JSON 时返回空元数据。只吞 JsonException，IO 异常照常抛出。</summary>
    private static LocalFileMeta ReadMeta(string metaPath)
    {
        // Only JsonException is caught, so read errors still propagate. A sidecar containing the
        // JSON literal null also becomes empty metadata.
        try
        {
            return File.Exists(metaPath)
                ? JsonSerializer.Deserialize<LocalFileMeta>(File.ReadAllText(metaPath), MetaJson) ?? new LocalFileMeta()
                : new LocalFileMeta();
        }
        catch (JsonException)
        {
            return new LocalFileMeta();
        }
    }

    /// <summary>静默删除文件；IO 异常吞掉（并发删同一文件 / 文件被其他进程锁定等），但不吞 OutOfMemory 等致命异常。</summary>
    private static void TryDelete(string path)
    {
        // A path that is already gone is a no-op. Other exception types are not caught.
        try { if (File.Exists(path)) File.Delete(path); }
        catch (IOException) { }
        catch (UnauthorizedAccessException) { }
    }

    /// <summary>
    /// 构造路径相对子目录：
    /// - 无 folder  → "{yyyy}/{MM}/{dd}"
    /// - 有 folder → "{folder}/{yyyy}/{MM}/{dd}"
    /// 归档目录名会被清理（避免制造类似 "../../etc" 这种路径穿越）：
    /// - 文件名非法字符、路径分隔符 / \ 、空格按分隔处理并以 '_' 连接
    /// - 连续的 ".." 替换为 '_'
    /// - 去掉首尾残留的 '.' '_'
    /// </summary>
    private static string BuildSubPath(string? folder, DateTime now)
    {
        // Always uses forward slashes. Path.Combine can mix them with backslashes on Windows,
        // which is why the paths built from this are normalized later.
        var date = $"{now:yyyy}/{now:MM}/{now:dd}";
        if (string.IsNullOrWhiteSpace(folder)) return date;

        // Splitting on the path separators as well as invalid characters keeps the folder a single
        // directory level.
        var invalid = Path.GetInvalidFileNameChars().Concat(['/', '\\', ' ', '\0']).Distinct().ToArray();
        // Example: "../a b/c" becomes "_/a b/c" and splits into "_", "a", "b", "c". They join as
        // "__a_b_c", and the trim below turns that into "a_b_c".
        var parts = folder.Replace("..", "_").Split(invalid, StringSplitOptions.RemoveEmptyEntries);
        var safe = string.Join("_", parts).Trim('.', '_');
        // A folder that cleans down to nothing falls back to the date-only path.
        return string.IsNullOrEmpty(safe) ? date : $"{safe}/{date}";
    }

    /// <summary>磁盘上的元数据（.meta.json 旁路文件）。
    /// 重启后仍保留 ContentType / FileSource / AppCode 与"上传当时"的时间戳。</summary>
    private sealed class LocalFileMeta
    {
        /// <summary>
        /// Property names are the JSON keys in every sidecar, so renaming one makes existing
        /// sidecars lose that value on read.
        /// </summary>
        public Guid   FileID      { get; set; }
        public string? FileName    { get; set; }
        public string? ContentType { get; set; }
        public string? FileSource  { get; set; }
        public string? AppCode     { get; set; }
        public string? Folder      { get; set; }
        public long   FileSizeBytes { get; set; }
        public DateTime CreateTime { get; set; }
    }

    /// <summary>
    /// Case-insensitive property names let sidecars whose keys differ in casing still deserialize.
    /// Indented output keeps them readable on disk.
    /// </summary>
    internal static readonly JsonSerializerOptions MetaJson = new() { WriteIndented = true, PropertyNameCaseInsensitive = true };

    /// <summary>根据扩展名猜 Content-Type；遇到非常见扩展名回退 application/octet-stream。</summary>
    private static string GuessContentType(string ext) => ext switch
    {
        ".jpg" or ".jpeg"   => "image/jpeg",
        ".png"              => "image/png",
        ".gif"              => "image/gif",
        ".bmp"              => "image/bmp",
        ".webp"             => "image/webp",
        ".svg"              => "image/svg+xml",
        ".pdf"              => "application/pdf",
        ".doc"              => "application/msword",
        ".docx"             => "application/vnd.openxmlformats-officedocument.wordprocessingml.document",
        ".xls"              => "application/vnd.ms-excel",
        ".xlsx"             => "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet",
        ".ppt"              => "application/vnd.ms-powerpoint",
        ".pptx"             => "application/vnd.openxmlformats-officedocument.presentationml.presentation",
        ".zip"              => "application/zip",
        ".rar"              => "application/x-rar-compressed",
        ".7z"               => "application/x-7z-compressed",
        ".txt"              => "text/plain",
        ".csv"              => "text/csv",
        ".md"               => "text/markdown",
        ".json"             => "application/json",
        ".xml"              => "application/xml",
        ".mp4"              => "video/mp4",
        ".mp3"              => "audio/mpeg",
        ".wav"              => "audio/wav",
        _                   => "application/octet-stream"
    };
}
