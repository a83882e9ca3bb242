namespace CyleVia.PortalApp.Models.Inspections;

/// <summary>
/// 驗貨單附件
/// </summary>
public class SetInspAttachInput
{
    /// <summary>
    /// attachId 
    /// guid 類型
    /// </summary>
    public Guid AttachId { get; set; }

    /// <summary>
    /// 驗貨單ID
    /// guid 類型
    /// </summary>
    public Guid InspectionId { get; set; }

    /// <summary>
    /// AttachTypeId is a non-nullable int, so an unset type is sent as 0.
    /// </summary>
    public int AttachTypeId { get; set; }

    /// <summary>
    /// 附件路徑
    /// </summary>
    public string PathAndName { get; set; }

    /// <summary>
    /// 附件名稱
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// 附件大小，bit
    /// </summary>
    public int FileSize { get; set; }

    public string FileType { get; set; }

    /// <summary>
    /// RelatedGuidId is a string rather than a Guid, so its format is never checked during
    /// deserialization.
    /// </summary>
    public string RelatedGuidId { get; set; }

    /// <summary>
    /// 當前毫秒級時間戳
    /// </summary>       
    public long? Timestamp { get; set; } = null;

    /// <summary>
    /// 根據屬性名首字母升序排序，經轉字串md5加密
    /// </summary>       
    public string Sign { get; set; } = "";
}
