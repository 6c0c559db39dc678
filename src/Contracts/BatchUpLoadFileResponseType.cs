using BribeVik.Framework.Application.Contracts.Base;
using BribeVik.SF.Files.Attachment.Client.Contracts.Dtos;

namespace BribeVik.SF.Files.Attachment.Client.Contracts;

/// <summary>批量文件流上传接口返回结构</summary>
[Serializable]
public class BatchUpLoadFileResponseType : EBaseResponseType
{
   /// <summary>文件列表</summary>
   public List<FileInfoDto> FileInfos { get; set; }
}
