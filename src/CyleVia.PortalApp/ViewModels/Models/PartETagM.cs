namespace CyleVia.PortalApp.ViewModels.Models;

/// <summary>
/// One uploaded part. PartNumber orders the parts when the upload is assembled, so each number must
/// be unique.
/// </summary>
public class PartETagM
{
    /// <summary>
    /// 分块编号(BlockID).
    /// </summary>
    public int PartNumber { get; set; }

    /// <summary>
    /// 分块ETag,进行分块编码(EncryptionType).
    /// </summary>
    public string ETag { get; set; }

    /// <summary>
    /// 分块Crc64.
    /// </summary>
    public string Crc64 { get; set; }

    /// <summary>
    /// 分块BlockSize.
    /// </summary>
    public long Length { get; set; }
}
