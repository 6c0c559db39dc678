using BribeVik.Framework.Application.Contracts.Base;
using BribeVik.SF.Files.Attachment.Client.Contracts.Dtos;

namespace BribeVik.SF.Files.Attachment.Client.Contracts;

/// <summary>单文件流上传接口请求体</summary>
[Serializable]
public class UpLoadFileRequestType : EBaseRequestType
{
   /// <summary>上传文件</summary>
   public UpLoadFileInfoDto UpLoadFileInfo { get; set; }
}
