using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections;

/// <summary>
/// 客戶端訂單：產品清單
/// </summary>
public class SetBookingProductInput
{
    /// <summary>
    /// 非必填
    /// </summary>
    public int ItemId { get; set; }

    /// <summary>
    /// 非必填
    /// itemName
    /// </summary>
    public string ItemName { get; set; }

    /// <summary>
    /// 採購單號
    /// </summary>
    public string OrderNo { get; set; }

    /// <summary>
    /// 產品編號
    /// </summary>
    public string ItemNo { get; set; }

    /// <summary>
    /// 總數量
    /// </summary>
    [JsonProperty("qty")]
    public int OrderQty { get; set; }

    /// <summary>
    /// 單位
    /// </summary>
    public string Units { get; set; }

    /// <summary>
    /// 單位數量
    /// </summary>
    public int PcsOfUnit { get; set; }

    /// <summary>
    /// 單位:其他
    /// </summary>
    public string UnitOther { get; set; }

    /// <summary>
    /// Guid 類型
    /// </summary>
    public string OriginalItemID { get; set; }
}
