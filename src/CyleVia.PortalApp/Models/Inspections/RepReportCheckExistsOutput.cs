namespace CyleVia.PortalApp.Models.Inspections;

/// <summary>
/// No JsonProperty attributes, so JSON keys follow these property names exactly.
/// </summary>
public class RepReportCheckExistsOutput
{
    /// <summary>
    /// Code
    /// </summary>       
    public string Code { get; set; }

    /// <summary>
    /// 路徑和名稱
    /// </summary>       
    public string PathAndName { get; set; }

    /// <summary>
    /// 報告標題
    /// </summary>       
    public string Title { get; set; }

}
