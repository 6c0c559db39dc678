namespace BribeVik.SF.Files.Attachment.Client.Contracts.Dtos;

/// <summary>文件信息</summary>
[Serializable]
public class FileInfoDto
{
   /// <summary>主键（GUID）</summary>
   public Guid FileID { get; set; }
   /// <summary>文件名（含后缀）</summary>
   public string FileName { get; set; }
   /// <summary>文件访问URL（完整可访问地址）</summary>
   public string FileUrl { get; set; }
   /// <summary>文件存储路径（以配置的存储根目录开头）</summary>
   public string StoredPath { get; set; }
   /// <summary>文件格式（扩展名，小写，带点）</summary>
   public string Extension { get; set; }
   /// <summary>文件大小（KB）</summary>
   public long FileSize { get; set; }
   /// <summary>文件类型（MIME Content-Type）</summary>
   public string ContentType { get; set; }
   /// <summary>备注</summary>
   public string Remark { get; set; }

   // ================================================================
   // 业务扩展字段（调用方接入时按需展示 / 筛选 / 排序）
   // ================================================================
   /// <summary>文件目录ID：标识当前文件所在的归档目录；为 null 时表示未归档</summary>
   public Guid? FileDirectoryID { get; set; }
   /// <summary>文件状态：0=未保存；1=暂存；2=已移库</summary>
   public byte Status { get; set; }
   /// <summary>文件归档时间</summary>
   public DateTime? ArchiveTime { get; set; }
   /// <summary>使用的应用编码</summary>
   public string AppCode { get; set; }
   /// <summary>文件来源（业务标识）</summary>
   public string FileSource { get; set; }
   /// <summary>存储类型（如 LocalPath；只读展示）</summary>
   public string StorageType { get; set; }
   /// <summary>创建人ID</summary>
   public Guid CreateID { get; set; }
   /// <summary>创建人</summary>
   public string CreateBy { get; set; }
   /// <summary>创建时间</summary>
   public DateTime CreateTime { get; set; }
   /// <summary>修改人ID</summary>
   public Guid UpdateID { get; set; }
   /// <summary>修改人</summary>
   public string UpdateBy { get; set; }
   /// <summary>修改时间</summary>
   public DateTime UpdateTime { get; set; }
}
