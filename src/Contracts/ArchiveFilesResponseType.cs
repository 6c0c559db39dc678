using BribeVik.Framework.Application.Contracts.Base;

namespace BribeVik.SF.Files.Attachment.Client.Contracts;

/// <summary>
/// 归档动作接口响应：成功归档 N 个文件，传入但未找到对应记录的 GUID 列表返回供前端提示。
/// </summary>
[Serializable]
public class ArchiveFilesResponseType : EBaseResponseType
{
   /// <summary>成功被归档的文件数。</summary>
   public int ArchivedCount { get; set; }
   /// <summary>传入了但没找到对应文件的 GUID 列表（不抛 EBizException，避免单条缺失拖垮批量）。</summary>
   public List<Guid> NotFoundIDs { get; set; } = [];
   /// <summary>承载这些文件的文件目录ID。</summary>
   public Guid? FileDirectoryID { get; set; }
}
