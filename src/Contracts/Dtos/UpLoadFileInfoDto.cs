namespace BribeVik.SF.Files.Attachment.Client.Contracts.Dtos;

/// <summary>上传文件信息</summary>
[Serializable]
public class UpLoadFileInfoDto
{
   /// <summary>文件名（含后缀）</summary>
   public string FileName { get; set; }
   /// <summary>文件内容</summary>
   public byte[] FileBytes { get; set; }
   /// <summary>文件类型（MIME Content-Type），可选；为空时按扩展名推断</summary>
   public string? ContentType { get; set; }
   /// <summary>存放目录名称，可选</summary>
   public string? Folder { get; set; }
   /// <summary>文件目录ID，可选</summary>
   public Guid? FileDirectoryID { get; set; }
   /// <summary>归档目录路径，可选</summary>
   public string? DirectoryPath { get; set; }
   /// <summary>使用的应用编码</summary>
   public string? AppCode { get; set; }
   /// <summary>文件来源（业务标识）</summary>
   public string? FileSource { get; set; }
}
