namespace CyleVia.PortalApp.Models.Inspections;

/// <summary>
/// 報告的authString output
/// </summary>
public class RepReportAuthStringOutput
{
    /// <summary>
    /// Timestamp
    /// </summary>       
    public string Timestamp { get; set; }

    /// <summary>
    /// AuthString
    /// </summary>       
    public string AuthString { get; set; }

}
