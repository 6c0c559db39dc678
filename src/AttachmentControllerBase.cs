/*
 * Abstract API controller with seven POST attachment actions. Each action reads IsLocal on every
 * call. When it is true, the action uses a LocalStore built from the controller's overridable
 * storage properties; otherwise it forwards the request to the shared AttachmentClient instance
 * through RemoteAsync. Synchronous LocalStore results are wrapped in Task.FromResult so both
 * branches return a task. The Local property builds a new LocalStore on each access, with
 * ValidateUpload as the upload hook and SkipBuiltInValidation set to true. Because the default
 * hook passes MaxBytes and AllowedExtensions to LocalStore.EnsureBasic, overriding any of the
 * three changes the checks local uploads get.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BribeVik.Framework;
using BribeVik.SF.Files.Attachment.Client.Contracts;
using BribeVik.SF.Files.Attachment.Client.Contracts.Dtos;
using Microsoft.AspNetCore.Mvc;

namespace BribeVik.SF.Files.Attachment.Client;

/// <summary>
/// 附件网关控制器基类。
/// </summary>
/// <remarks>
/// <para>行为：<see cref="IsLocal"/> = true 时，由 <see cref="LocalStore"/> 在本地存储中直接处理请求；
/// = false 时，通过 <see cref="AttachmentClient"/> 转发至远程附件服务。</para>
/// <para>切换开关（<see cref="IsLocal"/>）与各存储参数（根目录、对外前缀、服务前缀、大小上限、扩展名白名单）默认取自 <see cref="EAttachmentSetting"/>；
/// 子类可通过覆盖虚属性或重写校验方法按业务定制。</para>
/// </remarks>
[ApiController]
public abstract class AttachmentControllerBase : ControllerBase
{
    /// <summary>是否本地模式（默认读 <c>Attachment:IsLocal</c> 配置）。true 本地、false 远程。</summary>
    protected virtual bool IsLocal => EAttachmentSetting.IsLocal;
    /// <summary>远程附件服务客户端。</summary>
    private AttachmentClient RemoteClient => Dependency.Instance<AttachmentClient>.Value;

    /// <summary>本地存储（本地模式使用）。</summary>
    private LocalStore Local => new(new LocalOptions
    {
        Root = RootPath,
        UrlPrefix = UrlPrefix,
        BaseUrl = BaseUrl,
        MaxBytes = MaxBytes,
        AllowedExtensions = AllowedExtensions,
        ValidateUpload = ValidateUpload,
        SkipBuiltInValidation = true
    });

    /// <summary>上传</summary>
    [HttpPost]
    public virtual Task<UpLoadFileResponseType> UpLoadFile(UpLoadFileRequestType request)
        => IsLocal ? Local.UpLoadFileAsync(request) : RemoteAsync(() => RemoteClient.UpLoadFileAsync(request));

    /// <summary>批量上传</summary>
    [HttpPost]
    public virtual Task<BatchUpLoadFileResponseType> BatchUpLoadFile(BatchUpLoadFileRequestType request)
        => IsLocal ? Local.BatchUpLoadFileAsync(request) : RemoteAsync(() => RemoteClient.BatchUpLoadFileAsync(request));

    /// <summary>获取文件信息</summary>
    [HttpPost]
    public virtual Task<GetFileInfoResponseType> GetFileInfo(GetFileInfoRequestType request)
        => IsLocal ? Task.FromResult(Local.GetFileInfo(request)) : RemoteAsync(() => RemoteClient.GetFileInfoAsync(request));

    /// <summary>获取文件信息列表</summary>
    [HttpPost]
    public virtual Task<GetFileInfoListResponseType> GetFileInfoList(GetFileInfoListRequestType request)
        => IsLocal ? Task.FromResult(Local.GetFileInfoList(request)) : RemoteAsync(() => RemoteClient.GetFileInfoListAsync(request));

    /// <summary>归档</summary>
    [HttpPost]
    public virtual Task<ArchiveFilesResponseType> ArchiveFiles(ArchiveFilesRequestType request)
        => IsLocal ? Task.FromResult(Local.ArchiveFiles(request)) : RemoteAsync(() => RemoteClient.ArchiveFilesAsync(request));

    /// <summary>删除文件</summary>
    [HttpPost]
    public virtual Task<DeleteFilesResponseType> DeleteFiles(DeleteFilesRequestType request)
        => IsLocal ? Task.FromResult(Local.DeleteFiles(request)) : RemoteAsync(() => RemoteClient.DeleteFilesAsync(request));

    /// <summary>获取访问链接</summary>
    [HttpPost]
    public virtual Task<GetFileAccessUrlResponseType> GetFileAccessUrl(GetFileAccessUrlRequestType request)
        => IsLocal ? Task.FromResult(Local.GetFileAccessUrl(request)) : RemoteAsync(() => RemoteClient.GetFileAccessUrlAsync(request));

    /// <summary>远程转发：透传客户端结果（不改写、不吞错）；远程返回空响应时抛出明确异常。</summary>
    private static async Task<T> RemoteAsync<T>(Func<Task<T>> call) where T : class
    {
        // The delegate is invoked only here, so the remote call starts when RemoteAsync runs, and
        // any exception it throws passes through unchanged.
        var result = await call();
        // The class constraint on T lets this null check apply. A null response becomes an
        // EBizException instead of reaching the caller as an empty result.
        if (result is null)
        {
            throw new EBizException("附件服务返回了空响应，请检查附件服务可用性与网关日志");
        }
        // A non-null response is returned as the same object the client produced, with no field
        // rewritten.
        return result;
    }

    /// <summary>物理根目录（默认读 <c>Attachment:Root</c>）。</summary>
    protected virtual string RootPath => EAttachmentSetting.Root;
    /// <summary>对外访问前缀（默认读 <c>Attachment:UrlPrefix</c>）。</summary>
    protected virtual string UrlPrefix => EAttachmentSetting.UrlPrefix;
    /// <summary>服务前缀（默认读 <c>Attachment:BaseUrl</c>）。</summary>
    protected virtual string BaseUrl => EAttachmentSetting.BaseUrl;
    /// <summary>单文件体积上限（默认读 <c>Attachment:MaxBytes</c>）。</summary>
    protected virtual long MaxBytes => EAttachmentSetting.MaxBytes;
    /// <summary>附件扩展名白名单（默认读 <c>Attachment:AllowedExtensions</c>，全部小写）。</summary>
    protected virtual IReadOnlySet<string> AllowedExtensions => EAttachmentSetting.AllowedExtensions;

    /// <summary>上传校验钩子（替代 <see cref="LocalStore"/> 的内置校验）。默认调用 <see cref="LocalStore.EnsureBasic"/> 执行基础校验；子类可覆盖。</summary>
    protected virtual void ValidateUpload(UpLoadFileInfoDto info, string extension) => LocalStore.EnsureBasic(info, extension, MaxBytes, AllowedExtensions);
}
