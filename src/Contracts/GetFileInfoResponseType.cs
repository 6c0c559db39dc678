using BribeVik.Framework.Application.Contracts.Base;
using BribeVik.SF.Files.Attachment.Client.Contracts.Dtos;

namespace BribeVik.SF.Files.Attachment.Client.Contracts;

/// <summary>单文件信息获取接口返回结构</summary>
[Serializable]
public class GetFileInfoResponseType : EBaseResponseType
{
   /// <summary>文件信息</summary>
   public FileInfoDto FileInfo { get; set; }
}
