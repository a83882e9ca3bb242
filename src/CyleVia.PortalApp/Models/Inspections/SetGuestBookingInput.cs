using CyleVia.PortalApp.Models.Users;

namespace CyleVia.PortalApp.Models.Inspections;

/// <summary>
/// 客戶端訂單（游客址）
/// </summary>
public class SetGuestBookingInput : SetBookingInput
{
    /// <summary>
    /// 公司名
    /// </summary>
    public string CompanyName { get; set; }

    /// <summary>
    /// 驗廠代表人
    /// </summary>
    public string Representatives { get; set; }

    /// <summary>
    /// 聯系人
    /// </summary>
    public IList<SetBookingContactInput> UserContact { get; set; }

    /// <summary>
    /// This class inherits every SetBookingInput field, so a guest request also carries FactoryId.
    /// Factory is sent as a separate nested object under its own key.
    /// </summary>
    public SetInspFactoryInput Factory { get; set; }

    /// <summary>
    /// 當前毫秒級時間戳
    /// </summary>       
    public long? Timestamp { get; set; } = null;

    /// <summary>
    /// 根據屬性名首字母升序排序，經轉字串md5加密
    /// </summary>       
    public string Sign { get; set; } = "";
}
