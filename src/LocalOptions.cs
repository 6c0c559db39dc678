using System;
using System.Collections.Generic;
using BribeVik.SF.Files.Attachment.Client.Contracts.Dtos;

namespace BribeVik.SF.Files.Attachment.Client;

/// <summary>本地存储参数；未赋值的项取自 <see cref="EAttachmentSetting"/>。</summary>
internal sealed class LocalOptions
{
    /// <summary>上传校验钩子。</summary>
    public Action<UpLoadFileInfoDto, string> ValidateUpload { get; init; }
    /// <summary>是否跳过内置校验。</summary>
    public bool SkipBuiltInValidation { get; init; }
    /// <summary>物理根目录。</summary>
    public string Root { get; init; } = EAttachmentSetting.Root;
    /// <summary>对外访问前缀。</summary>
    public string UrlPrefix { get; init; } = EAttachmentSetting.UrlPrefix;
    /// <summary>服务前缀。</summary>
    public string BaseUrl { get; init; } = EAttachmentSetting.BaseUrl;
    /// <summary>单文件体积上限。</summary>
    public long MaxBytes { get; init; } = EAttachmentSetting.MaxBytes;
    /// <summary>扩展名白名单。</summary>
    public IReadOnlySet<string> AllowedExtensions { get; init; } = EAttachmentSetting.AllowedExtensions;
}
