using BribeVik.Framework.Application.Contracts.Base;

namespace BribeVik.SF.Files.Attachment.Client.Contracts;

/// <summary>批量删除响应</summary>
[Serializable]
public class DeleteFilesResponseType : EBaseResponseType
{
   /// <summary>实际删除的条数</summary>
   public int DeletedCount { get; set; }
   /// <summary>请求中未找到的 GUID 列表</summary>
   public List<Guid> NotFoundIDs { get; set; } = [];
}
