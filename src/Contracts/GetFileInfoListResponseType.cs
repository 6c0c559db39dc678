using BribeVik.Framework.Application.Contracts.Base;
using BribeVik.SF.Files.Attachment.Client.Contracts.Dtos;

namespace BribeVik.SF.Files.Attachment.Client.Contracts;

/// <summary>批量文件信息获取接口返回结构</summary>
[Serializable]
public class GetFileInfoListResponseType : EBaseResponseType
{
   /// <summary>文件信息列表</summary>
   public List<FileInfoDto> FileInfos { get; set; }
}
