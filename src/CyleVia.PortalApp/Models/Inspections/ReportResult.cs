namespace CyleVia.PortalApp.Models.Inspections;

/// <summary>
/// FileSize is text here, unlike the numeric RepReport.PdfFileSize. Parse it before doing
/// arithmetic.
/// </summary>
public class ReportResult
{
    /// <summary>
    /// PDF路徑
    /// </summary>
    public string PdfUrl { get; set; }

    /// <summary>
    /// 檔案大小
    /// </summary>
    public string FileSize { get; set; }
}
