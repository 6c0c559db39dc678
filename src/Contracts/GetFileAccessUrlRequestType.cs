using BribeVik.Framework.Application.Contracts.Base;

namespace BribeVik.SF.Files.Attachment.Client.Contracts;

/// <summary>单文件访问 URL 获取接口请求体</summary>
[Serializable]
public class GetFileAccessUrlRequestType : EBaseRequestType
{
   /// <summary>文件编号（FileID）</summary>
   public Guid FileID { get; set; }
}
