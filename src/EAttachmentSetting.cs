/*
 * Reads the Attachment configuration section once into a private node and exposes each setting as
 * a static property, with a built-in default whenever the value is missing or blank.
 */
using System.Collections.Generic;
using System.Linq;
using BribeVik.Framework.Config;

namespace BribeVik.SF.Files.Attachment.Client;

/// <summary>附件配置（节点路径 <c>Attachment</c>）。</summary>
/// <remarks>
/// <para><b>配置示例</b>：</para>
/// <code>
/// "Attachment": {
///   "IsLocal": true,
///   "Root": "wwwroot/UpLoad",
///   "UrlPrefix": "/UpLoad",
///   "BaseUrl": "",
///   "Service": "",
///   "MaxBytes": 104857600,
///   "AllowedExtensions": [".jpg", ".png", ".pdf"]
/// }
/// </code>
/// </remarks>
public static class EAttachmentSetting
{
    /// <summary>
    /// Binding target for the section. The nullable IsLocal and MaxBytes let a missing key be told
    /// apart from false or zero.
    /// </summary>
    private sealed class AttachmentNode
    {
        public bool? IsLocal { get; set; }
        public string Root { get; set; }
        public string UrlPrefix { get; set; }
        public string BaseUrl { get; set; }
        public string Service { get; set; }
        public long? MaxBytes { get; set; }
        public string[] AllowedExtensions { get; set; }
    }

    /// <summary>
    /// Loaded once in the static initializer. If the lookup returns null, an empty node is used, so
    /// every property falls back to its default.
    /// </summary>
    private static readonly AttachmentNode Node = EConfig.GetAppSettings<AttachmentNode>("Attachment") ?? new AttachmentNode();

    /// <summary>
    /// Blank entries are dropped and the rest are trimmed and lower-cased, so " .PNG " becomes
    /// ".png". Null or empty input yields an empty set, and the result is computed once for
    /// AllowedExtensions.
    /// </summary>
    private static IReadOnlySet<string> ToExtensionSet(string[] extensions) => extensions is null || extensions.Length == 0
        ? new HashSet<string>()
        : extensions.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim().ToLowerInvariant()).ToHashSet();

    /// <summary>
    /// A whitespace-only value counts as unset and returns null, so the caller's ?? default
    /// applies; any other value is trimmed.
    /// </summary>
    private static string NonEmpty(string value) => string.IsNullOrWhiteSpace(value) ? null : value.Trim();

    /// <summary>是否本地模式（默认 true）。true 本地存储、false 远程附件服务。</summary>
    public static bool IsLocal => Node.IsLocal ?? true;
    /// <summary>物理根目录（默认 <c>wwwroot/UpLoad</c>）。</summary>
    public static string Root => NonEmpty(Node.Root) ?? "wwwroot/UpLoad";
    /// <summary><see cref="Root"/> 解析后的物理根全路径。</summary>
    public static string RootFullPath => EAppEnvironment.ResolvePath(Root);
    /// <summary>对外访问前缀（默认 <c>/UpLoad</c>）。</summary>
    public static string UrlPrefix => NonEmpty(Node.UrlPrefix) ?? "/UpLoad";
    /// <summary>服务前缀（默认空串）。</summary>
    public static string BaseUrl => NonEmpty(Node.BaseUrl) ?? string.Empty;
    /// <summary>服务配置值（默认空串）。</summary>
    public static string Service => NonEmpty(Node.Service) ?? string.Empty;
    /// <summary>单文件体积上限（默认 104857600 字节，即 100 MB）。</summary>
    public static long MaxBytes => Node.MaxBytes ?? 104857600L;
    /// <summary>附件扩展名白名单（去除空白项，统一为小写；未配置时为空集）。</summary>
    public static IReadOnlySet<string> AllowedExtensions { get; } = ToExtensionSet(Node.AllowedExtensions);
}
