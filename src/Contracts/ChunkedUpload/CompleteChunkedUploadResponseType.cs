using BribeVik.Framework.Application.Contracts.Base;
using BribeVik.SF.Files.Attachment.Client.Contracts.Dtos;

namespace BribeVik.SF.Files.Attachment.Client.Contracts.ChunkedUpload;

/// <summary>合并分片接口返回结构</summary>
[Serializable]
public class CompleteChunkedUploadResponseType : EBaseResponseType
{
   /// <summary>文件信息</summary>
   public FileInfoDto FileInfo { get; set; }
}
