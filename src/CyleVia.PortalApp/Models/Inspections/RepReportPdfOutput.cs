using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections;


/// <summary>
/// The server key success maps to Ok and args to Data. Data stays null when args is missing.
/// </summary>
public class RepReportPdfOutput
{
    /// <summary>
    /// JSON結果資訊
    /// </summary>
    [JsonProperty("success")]
    public bool Ok { get; set; }

    /// <summary>
    /// 消息
    /// </summary>
    [JsonProperty("msg")]
    public string Msg { get; set; }

    /// <summary>
    /// 結構型
    /// </summary>
    [JsonProperty("args")]
    public ReportResult Data { get; set; }
}
