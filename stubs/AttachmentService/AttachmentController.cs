// Stand-in for the remote attachment service: the seven actions hand on to the library's local store,
// and the chunked upload keeps its sessions in memory.
using System.Collections.Concurrent;
using BribeVik.Framework;
using BribeVik.Framework.Application.Contracts;
using BribeVik.Framework.Config;
using BribeVik.SF.Files.Attachment.Client;
using BribeVik.SF.Files.Attachment.Client.Contracts;
using BribeVik.SF.Files.Attachment.Client.Contracts.ChunkedUpload;
using Microsoft.AspNetCore.Mvc;

namespace AttachmentService;

/// <summary>附件服务（替身）：七个动作由本地存储处理，分片上传会话保存在内存中。</summary>
[Route("pub/Attachment/[action]")]
public class AttachmentController : AttachmentControllerBase
{
    /// <summary>分片上传会话：开启时的参数与已收到的分片（按序号）。</summary>
    private sealed record Session(StartChunkedUploadRequestType Start, ConcurrentDictionary<int, byte[]> Chunks);

    private static readonly ConcurrentDictionary<Guid, Session> Sessions = new();

    /// <summary>始终本地模式，永不转发给自己。</summary>
    protected override bool IsLocal => true;

    /// <summary>分片大小（读 <c>ChunkSize</c> 配置，默认 4194304）。</summary>
    private static int ChunkSize => EConfig.GetAppSettings<int?>("ChunkSize") ?? 4194304;

    /// <summary>开启分片上传会话</summary>
    [HttpPost]
    public StartChunkedUploadResponseType StartChunkedUpload(StartChunkedUploadRequestType request)
    {
        var response = new StartChunkedUploadResponseType { UploadID = Guid.NewGuid(), ChunkSize = ChunkSize };
        Sessions[response.UploadID] = new Session(request, new ConcurrentDictionary<int, byte[]>());
        response.BizResult();
        return response;
    }

    /// <summary>上传单个分片</summary>
    [HttpPost]
    public UploadChunkResponseType UploadChunk(UploadChunkRequestType request)
    {
        FindSession(request.UploadID).Chunks[request.Index] = request.Data ?? [];
        var response = new UploadChunkResponseType();
        response.BizResult();
        return response;
    }

    /// <summary>按序号合并分片，经本地存储保存并返回文件信息</summary>
    [HttpPost]
    public async Task<CompleteChunkedUploadResponseType> CompleteChunkedUpload(CompleteChunkedUploadRequestType request)
    {
        var session = FindSession(request.UploadID);
        using var joined = new MemoryStream();
        for (var index = 0; index < session.Chunks.Count; index++)
        {
            if (!session.Chunks.TryGetValue(index, out var chunk)) throw new EBizException($"缺少分片：{index}");
            joined.Write(chunk);
        }
        if (joined.Length != session.Start.FileSize)
            throw new EBizException($"分片合并后大小（{joined.Length}）与文件大小（{session.Start.FileSize}）不符");

        var uploaded = await UpLoadFile(new UpLoadFileRequestType
        {
            UpLoadFileInfo = new()
            {
                FileName = session.Start.FileName,
                FileBytes = joined.ToArray(),
                ContentType = session.Start.ContentType,
                Folder = session.Start.Folder,
                AppCode = session.Start.AppCode,
                FileSource = session.Start.FileSource
            }
        });
        Sessions.TryRemove(request.UploadID, out _);

        var response = new CompleteChunkedUploadResponseType { FileInfo = uploaded.FileInfo };
        response.BizResult();
        return response;
    }

    private static Session FindSession(Guid uploadID)
        => Sessions.TryGetValue(uploadID, out var session) ? session : throw new EBizException("分片上传会话不存在");
}
