namespace CyleVia.PortalApp.Models.Inspections;

/// <summary>
/// Weight is -1 unless the caller sets it, so -1 is what gets sent.
/// </summary>
public class SetBookingSpecialReqInput
{
    /// <summary>
    /// 內容
    /// </summary>
    public string OtherComment { get; set; }

    /// <summary>
    /// 權重
    /// </summary>
    public int Weight { get; set; } = -1;
}
