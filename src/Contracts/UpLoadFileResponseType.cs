using BribeVik.Framework.Application.Contracts.Base;
using BribeVik.SF.Files.Attachment.Client.Contracts.Dtos;

namespace BribeVik.SF.Files.Attachment.Client.Contracts;

/// <summary>单文件流上传接口返回结构</summary>
[Serializable]
public class UpLoadFileResponseType : EBaseResponseType
{
   /// <summary>文件信息</summary>
   public FileInfoDto FileInfo { get; set; }
}
