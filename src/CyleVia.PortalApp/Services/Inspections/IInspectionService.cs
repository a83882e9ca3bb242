/*
 * Declares the inspection API: reading single bookings, running paged booking, report and old-list
 * queries, fetching progress, attachment, order-item and report lists, and writing bookings,
 * decisions, attachments, re-edits and copies, plus report PDF checks, downloads and creation.
 * Results come back wrapped in HttpResult, HttpPageResult or HttpAjaxResult. Read methods mostly
 * default cancellation to null, while write methods require the argument to be passed, though it
 * may be null.
 */
using CyleVia.PortalApp.Models.Oss;
using System.Threading;

namespace CyleVia.PortalApp.Services.Inspections;

public interface IInspectionService
{
    Task<HttpResult<CyleVia.PortalApp.Models.Inspections.Inspection>> GetBooking(string id, CancellationToken? cancellation = null);

    /// <summary>
    /// index defaults to 1, so omitting it asks for the first page; GetReportPage shares this input
    /// type, while GetOldInspList takes GetInspOldPageInput.
    /// </summary>
    Task<HttpPageResult<CyleVia.PortalApp.Models.Inspections.InspectionList>> GetBookingPage(CyleVia.PortalApp.Models.Inspections.GetInspPageInput input, CancellationToken? cancellation = null, int index = 1);

    Task<HttpPageResult<CyleVia.PortalApp.Models.Inspections.InspectionList>> GetReportPage(CyleVia.PortalApp.Models.Inspections.GetInspPageInput input, CancellationToken? cancellation = null, int index = 1);

    Task<HttpPageResult<CyleVia.PortalApp.Models.Inspections.InspectionList>> GetOldInspList(CyleVia.PortalApp.Models.Inspections.GetInspOldPageInput input, CancellationToken? cancellation = null, int index = 1);

    Task<HttpResult<List<CyleVia.PortalApp.Models.Inspections.InspRunningStatusProBar>>> GetProgressBar(string id, CancellationToken? cancellation = null);

    Task<HttpResult<CyleVia.PortalApp.Models.Inspections.SetInspDecisionOutput>> SetDecision(CyleVia.PortalApp.Models.Inspections.SetInspDecisionInput model, CancellationToken? cancellation);

    Task<HttpResult<CyleVia.PortalApp.Models.Inspections.InspDecisionContactEmail>> GetDecisionContactEmail(string id, CancellationToken? cancellation = null);

    Task<HttpResult<CyleVia.PortalApp.Models.Inspections.SetBookingOuput>> SetBooking(CyleVia.PortalApp.Models.Inspections.SetBookingInput model, CancellationToken? cancellation);

    Task<HttpResult<CyleVia.PortalApp.Models.Inspections.SetBookingOuput>> SetGuestBooking(CyleVia.PortalApp.Models.Inspections.SetGuestBookingInput model, CancellationToken? cancellation);

    /// <summary>
    /// Takes no cancellation argument, so a caller cannot cancel this credentials request through
    /// this method.
    /// </summary>
    Task<HttpResult<OssStsCredentals>> GetOssAccess();

    Task<HttpResult<string>> SetInspAttach(CyleVia.PortalApp.Models.Inspections.SetInspAttachInput model, CancellationToken? cancellation);

    Task<HttpResult<string>> DelInspAttach(CyleVia.PortalApp.Models.Inspections.DelInspAttachInput model, CancellationToken? cancellation);

    /// <summary>
    /// Shares DelInspAttachInput with DelInspAttach, so the caller selects the guest variant by
    /// choosing the method, not by changing the input shape.
    /// </summary>
    Task<HttpResult<string>> DelGuestInspAttach(CyleVia.PortalApp.Models.Inspections.DelInspAttachInput model, CancellationToken? cancellation);

    /// <summary>
    /// attachType is a plain int, so nothing at compile time limits it to a fixed set of values.
    /// </summary>
    Task<HttpResult<List<CyleVia.PortalApp.Models.Inspections.InspectionAttach>>> GetInspAttachList(string id, int attachType, CancellationToken? cancellation = null);

    Task<HttpResult<List<CyleVia.PortalApp.Models.Inspections.InspOrderItem>>> GetInspOrderItemList(string id, CancellationToken? cancellation = null);

    /// <summary>
    /// For a CancellationToken? parameter, default is null, the same value as the = null used on
    /// the other methods.
    /// </summary>
    Task<HttpResult<List<CyleVia.PortalApp.Models.Inspections.InspectionReport>>> GetInspReportList(string id, CancellationToken? cancellation = default);

    Task<HttpResult<List<CyleVia.PortalApp.Models.Inspections.InspRepProblemRemark>>> GetReportProblemRemarkList(string id, CancellationToken? cancellation = default);

    Task<HttpResult<List<CyleVia.PortalApp.Models.Inspections.InspBookingBy>>> GetBookingByList(CancellationToken? cancellation = null);

    /// <summary>
    /// topNumber defaults to -1, so a caller that omits it sends -1 rather than a positive count.
    /// </summary>
    Task<HttpResult<List<CyleVia.PortalApp.Models.Inspections.InspSendReport>>> GetSendReportList(string id, CancellationToken? cancellation = null, int topNumber = -1);

    Task<HttpResult<string>> ReEdit(string id, int status, CancellationToken? cancellation);

    Task<HttpResult<CyleVia.PortalApp.Models.Inspections.InspectionCopyOutput>> CopyInspection(CyleVia.PortalApp.Models.Inspections.InspectionCopy model, CancellationToken? cancellation);

    Task<HttpResult<CyleVia.PortalApp.Models.Inspections.RepReport>> GetReport(string id, CancellationToken? cancellation = null);

    Task<HttpResult<CyleVia.PortalApp.Models.Inspections.RepReportCheckExistsOutput>> CheckExistsRepPdf(string id, CancellationToken? cancellation);

    /// <summary>
    /// isOverSea defaults to true here and on the next two methods, so a caller must pass false
    /// explicitly to get the other case.
    /// </summary>
    Task<HttpResult<string>> DownloadReportPdf(string pathAndName, string title, CancellationToken? cancellation, bool isOverSea = true);

    Task<HttpResult<CyleVia.PortalApp.Models.Inspections.RepReportAuthStringOutput>> GetReportApiAuthString(string id, CancellationToken? cancellation = null, bool isOverSea = true);

    /// <summary>
    /// Takes a prebuilt param string and no cancellation argument, and returns HttpAjaxResult
    /// rather than HttpResult.
    /// </summary>
    Task<HttpAjaxResult> CreateReportPdf(string param, bool isOverSea = true);
}
