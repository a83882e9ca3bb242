namespace CyleVia.PortalApp.Models.Inspections;

/// <summary>
/// Each entry pairs an Email string with report type codes in RepType.
/// </summary>
public class SetBookingSendCopyToInput
{
    /// <summary>
    /// 收件人Email列表
    /// </summary>
    public string Email { get; set; }

    /// <summary>
    /// 報告類型
    /// Eg:CR,SR,QM;
    /// </summary>
    public string RepType { get; set; }
}
