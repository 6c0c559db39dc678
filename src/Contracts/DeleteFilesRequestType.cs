using System.ComponentModel.DataAnnotations;
using BribeVik.Framework.Application.Contracts.Base;

namespace BribeVik.SF.Files.Attachment.Client.Contracts;

/// <summary>批量删除文件（物理删除）</summary>
[Serializable]
public class DeleteFilesRequestType : EBaseRequestType
{
   /// <summary>GUID 列表（至少 1 条）</summary>
   [Required(ErrorMessage = "请选择要删除的文件")]
   [MinLength(1, ErrorMessage = "请选择要删除的文件")]
   public List<Guid> FileIDs { get; set; } = [];
}
