using BribeVik.Framework.Application.Contracts.Base;

namespace BribeVik.SF.Files.Attachment.Client.Contracts.ChunkedUpload;

/// <summary>上传单个分片接口返回结构</summary>
[Serializable]
public class UploadChunkResponseType : EBaseResponseType
{
}
