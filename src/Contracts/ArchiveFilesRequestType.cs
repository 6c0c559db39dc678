using System.ComponentModel.DataAnnotations;
using BribeVik.Framework.Application.Contracts.Base;

namespace BribeVik.SF.Files.Attachment.Client.Contracts;

/// <summary>
/// 归档动作接口请求体：把指定 GUID 的文件归入某个文件目录。
/// </summary>
[Serializable]
public class ArchiveFilesRequestType : EBaseRequestType
{
   /// <summary>GUID 列表。至少 1 条；归档 N 个文件时一次传齐。</summary>
   [Required(ErrorMessage = "请选择要归档的文件")]
   [MinLength(1, ErrorMessage = "请选择要归档的文件")]
   public List<Guid> FileIDs { get; set; } = [];

   /// <summary>文件目录ID。</summary>
   public Guid? FileDirectoryID { get; set; }

   /// <summary>归档目录路径，可选。</summary>
   [StringLength(2000, ErrorMessage = "目录路径长度不能超过 2000 个字符")]
   public string? DirectoryPath { get; set; }
}
