using BribeVik.Framework.Application.Contracts.Base;

namespace BribeVik.SF.Files.Attachment.Client.Contracts;

/// <summary>单文件信息获取接口请求体</summary>
[Serializable]
public class GetFileInfoRequestType : EBaseRequestType
{
   /// <summary>文件编号（GUID）</summary>
   public Guid FileID { get; set; }
}
