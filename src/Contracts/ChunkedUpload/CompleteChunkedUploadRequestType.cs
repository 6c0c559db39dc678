using BribeVik.Framework.Application.Contracts.Base;

namespace BribeVik.SF.Files.Attachment.Client.Contracts.ChunkedUpload;

/// <summary>合并分片接口请求体</summary>
[Serializable]
public class CompleteChunkedUploadRequestType : EBaseRequestType
{
   /// <summary>分片上传会话ID</summary>
   public Guid UploadID { get; set; }
}
