using BribeVik.Framework.Application.Contracts.Base;
using BribeVik.SF.Files.Attachment.Client.Contracts.Dtos;

namespace BribeVik.SF.Files.Attachment.Client.Contracts;

/// <summary>批量文件流上传接口请求体</summary>
[Serializable]
public class BatchUpLoadFileRequestType : EBaseRequestType
{
   /// <summary>上传文件列表</summary>
   public List<UpLoadFileInfoDto> UpLoadFileInfos { get; set; }
}
