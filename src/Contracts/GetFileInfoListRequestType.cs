using BribeVik.Framework.Application.Contracts.Base;

namespace BribeVik.SF.Files.Attachment.Client.Contracts;

/// <summary>批量文件信息获取接口请求体</summary>
[Serializable]
public class GetFileInfoListRequestType : EBaseRequestType
{
   /// <summary>文件编号列表</summary>
   public List<Guid> FileIDs { get; set; }
}
