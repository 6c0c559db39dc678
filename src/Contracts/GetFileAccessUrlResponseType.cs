using BribeVik.Framework.Application.Contracts.Base;

namespace BribeVik.SF.Files.Attachment.Client.Contracts;

/// <summary>单文件访问 URL 获取接口返回结构</summary>
[Serializable]
public class GetFileAccessUrlResponseType : EBaseResponseType
{
   /// <summary>文件访问URL</summary>
   public string FileUrl { get; set; } = string.Empty;
}
