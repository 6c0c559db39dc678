using BribeVik.Framework.Application.Contracts.Base;

namespace BribeVik.SF.Files.Attachment.Client.Contracts.ChunkedUpload;

/// <summary>开启分片上传会话接口返回结构</summary>
[Serializable]
public class StartChunkedUploadResponseType : EBaseResponseType
{
   /// <summary>分片上传会话ID</summary>
   public Guid UploadID { get; set; }
   /// <summary>服务端确定的分片大小（字节）</summary>
   public int ChunkSize { get; set; }
}
