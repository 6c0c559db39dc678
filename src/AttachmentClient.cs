/*
 * Typed client for a remote attachment service. Every public method except ChunkedUpLoadFileAsync
 * hands its request to the inherited ExecutePubAsync with a fixed pub/Attachment route and returns
 * the typed response, using EAttachmentSetting.Service as the service address.
 * ChunkedUpLoadFileAsync builds one upload out of three of these calls. It starts a session to get
 * an upload ID and a chunk size, sends each slice of the byte array in index order under that ID,
 * then completes the session. The upload ID from the start response is the only state the three
 * steps share, so they must run in that order.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BribeVik.Framework;
using BribeVik.Framework.Client;
using BribeVik.SF.Files.Attachment.Client.Contracts;
using BribeVik.SF.Files.Attachment.Client.Contracts.ChunkedUpload;
using BribeVik.SF.Files.Attachment.Client.Contracts.Dtos;

namespace BribeVik.SF.Files.Attachment.Client;

/// <summary>附件服务客户端</summary>
public class AttachmentClient : EClientBase
{
    /// <summary>远程附件服务地址（读 <c>Attachment:Service</c>）。</summary>
    protected override string ServiceAddress => EAttachmentSetting.Service;

    /// <summary>UpLoadFile</summary>
    /// <param name="request">请求参数</param>
    /// <returns>响应结果</returns>
    public Task<UpLoadFileResponseType> UpLoadFileAsync(UpLoadFileRequestType request) => ExecutePubAsync<UpLoadFileResponseType>("pub/Attachment/UpLoadFile", request);

    /// <summary>BatchUpLoadFile</summary>
    /// <param name="request">请求参数</param>
    /// <returns>响应结果</returns>
    public Task<BatchUpLoadFileResponseType> BatchUpLoadFileAsync(BatchUpLoadFileRequestType request) => ExecutePubAsync<BatchUpLoadFileResponseType>("pub/Attachment/BatchUpLoadFile", request);

    /// <summary>GetFileInfo</summary>
    /// <param name="request">请求参数</param>
    /// <returns>响应结果</returns>
    public Task<GetFileInfoResponseType> GetFileInfoAsync(GetFileInfoRequestType request) => ExecutePubAsync<GetFileInfoResponseType>("pub/Attachment/GetFileInfo", request);

    /// <summary>GetFileInfoList</summary>
    /// <param name="request">请求参数</param>
    /// <returns>响应结果</returns>
    public Task<GetFileInfoListResponseType> GetFileInfoListAsync(GetFileInfoListRequestType request) => ExecutePubAsync<GetFileInfoListResponseType>("pub/Attachment/GetFileInfoList", request);

    /// <summary>ArchiveFiles</summary>
    /// <param name="request">请求参数</param>
    /// <returns>响应结果</returns>
    public Task<ArchiveFilesResponseType> ArchiveFilesAsync(ArchiveFilesRequestType request) => ExecutePubAsync<ArchiveFilesResponseType>("pub/Attachment/ArchiveFiles", request);

    /// <summary>DeleteFiles</summary>
    /// <param name="request">请求参数</param>
    /// <returns>响应结果</returns>
    public Task<DeleteFilesResponseType> DeleteFilesAsync(DeleteFilesRequestType request) => ExecutePubAsync<DeleteFilesResponseType>("pub/Attachment/DeleteFiles", request);

    /// <summary>GetFileAccessUrl</summary>
    /// <param name="request">请求参数</param>
    /// <returns>响应结果</returns>
    public Task<GetFileAccessUrlResponseType> GetFileAccessUrlAsync(GetFileAccessUrlRequestType request) => ExecutePubAsync<GetFileAccessUrlResponseType>("pub/Attachment/GetFileAccessUrl", request);

    /// <summary>
    /// 开启一个分片上传会话。
    /// </summary>
    /// <param name="request">开启分片上传会话的请求参数（含文件名、总大小等）。</param>
    /// <returns>开启分片上传会话的响应结果，含会话 <c>UploadID</c> 与服务端确定的 <c>ChunkSize</c>。</returns>
    public Task<StartChunkedUploadResponseType> StartChunkedUploadAsync(StartChunkedUploadRequestType request) => ExecutePubAsync<StartChunkedUploadResponseType>("pub/Attachment/StartChunkedUpload", request);

    /// <summary>
    /// 上传单个分片；分片大小以 <c>StartChunkedUpload</c> 响应中的 <c>ChunkSize</c> 为准。
    /// </summary>
    /// <param name="request">上传单个分片的请求参数（含会话 <c>UploadID</c>、分片序号 <c>Index</c> 与分片二进制数据 <c>Data</c>）。</param>
    /// <returns>上传单个分片的响应结果。</returns>
    public Task<UploadChunkResponseType> UploadChunkAsync(UploadChunkRequestType request) => ExecutePubAsync<UploadChunkResponseType>("pub/Attachment/UploadChunk", request);

    /// <summary>
    /// 合并分片并返回文件信息。
    /// </summary>
    /// <param name="request">合并分片的请求参数（含会话 <c>UploadID</c>）。</param>
    /// <returns>合并分片的响应结果，含文件信息 <c>FileInfo</c>。</returns>
    public Task<CompleteChunkedUploadResponseType> CompleteChunkedUploadAsync(CompleteChunkedUploadRequestType request) => ExecutePubAsync<CompleteChunkedUploadResponseType>("pub/Attachment/CompleteChunkedUpload", request);

    /// <summary>
    /// 将文件按 <c>StartChunkedUpload</c> 会话协议切成分片依次上传，最后合并。
    /// <para>
    /// 每个分片失败时重试一次，再次失败则抛出异常。
    /// </para>
    /// </summary>
    /// <param name="request">请求参数。<see cref="UpLoadFileRequestType"/> 的 <c>UpLoadFileInfo</c> 映射为分片上传会话参数。</param>
    /// <returns>成功时返回上传完成后的文件信息（封装在 <see cref="UpLoadFileResponseType"/> 中）。</returns>
    public async Task<UpLoadFileResponseType> ChunkedUpLoadFileAsync(UpLoadFileRequestType request)
    {
        // Validation happens before any network call. A null request or UpLoadFileInfo, a blank
        // file name, or null or empty bytes each fail with EBizException, and no session is
        // opened.
        var info = request?.UpLoadFileInfo ?? throw new EBizException("上传信息不能为空");
        if (string.IsNullOrWhiteSpace(info.FileName)) throw new EBizException("文件名不能为空");
        var fileBytes = info.FileBytes;
        if (fileBytes is null || fileBytes.Length == 0) throw new EBizException("文件内容不能为空");

        // 1) 开启分片会话，获取会话ID与分片大小
        var started = await StartChunkedUploadAsync(new()
        {
            FileName = info.FileName,
            FileSize = fileBytes.Length,
            ContentType = info.ContentType,
            Folder = info.Folder,
            FileDirectoryID = info.FileDirectoryID,
            DirectoryPath = info.DirectoryPath,
            AppCode = info.AppCode,
            FileSource = info.FileSource
        }) ?? throw new EException("附件服务未响应分片上传会话创建请求。");

        // The chunk size comes from the service, not the caller, and the byte array is sliced by
        // whatever value the service returns.
        var chunkSize = started.ChunkSize;
        // A zero or negative size cannot split the file into chunks, so it is rejected with
        // EException before any chunk is sent.
        if (chunkSize <= 0) throw new EException("附件服务返回了非法的分片大小（≤ 0）。");

        // 2) 顺序上传分片
        var totalChunks = (int)Math.Ceiling(fileBytes.LongLength / (double)chunkSize);
        // totalChunks is the file length divided by chunkSize, rounded up. For example, 10,000,000
        // bytes with a chunk size of 4,000,000 gives Ceiling(2.5) = 3 chunks, at indexes 0, 1 and
        // 2.
        for (var index = 0; index < totalChunks; index++)
        {
            // Casting index to long before multiplying keeps large offsets from overflowing int
            // arithmetic.
            var offset = (long)index * chunkSize;
            // Every chunk is chunkSize long except possibly the last. In the example above, chunk
            // 2 starts at 8,000,000 and takes Min(4,000,000, 2,000,000) = 2,000,000 bytes.
            var length = (int)Math.Min(chunkSize, fileBytes.LongLength - offset);
            // Each request carries its own array holding only its slice, and the retry below
            // reuses that same array.
            var data = new byte[length];
            Array.Copy(fileBytes, offset, data, 0, length);

            // 单片失败时重试一次
            try
            {
                // Chunks are sent one at a time, and each is awaited before the next index starts,
                // so the service receives them in order.
                await UploadChunkAsync(new()
                {
                    UploadID = started.UploadID,
                    Index = index,
                    Data = data
                });
            }
            catch (Exception)
            {
                // Any exception from the first attempt triggers exactly one more attempt with the
                // same upload ID, index and data. If that attempt throws too, the exception leaves
                // the method, and neither the remaining chunks nor the completion step run.
                await UploadChunkAsync(new()
                {
                    UploadID = started.UploadID,
                    Index = index,
                    Data = data
                });
            }
        }

        // 3) 合并
        var completed = await CompleteChunkedUploadAsync(new()
        {
            UploadID = started.UploadID
        }) ?? throw new EException("附件服务未响应分片合并请求。");

        // Only FileInfo from the completion response is carried over into a new
        // UpLoadFileResponseType.
        return new() { FileInfo = completed.FileInfo };
    }
}
