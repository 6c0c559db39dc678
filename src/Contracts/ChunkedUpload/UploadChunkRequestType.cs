using BribeVik.Framework.Application.Contracts.Base;

namespace BribeVik.SF.Files.Attachment.Client.Contracts.ChunkedUpload;

/// <summary>上传单个分片接口请求体</summary>
[Serializable]
public class UploadChunkRequestType : EBaseRequestType
{
   /// <summary>分片上传会话ID</summary>
   public Guid UploadID { get; set; }
   /// <summary>分片序号（从 0 开始）</summary>
   public int Index { get; set; }
   /// <summary>分片二进制数据</summary>
   public byte[] Data { get; set; }
}
