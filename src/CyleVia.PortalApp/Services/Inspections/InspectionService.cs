/*
 * Wraps the inspection, report and OSS endpoints of the order service. Each method builds a URL by
 * combining a configured base host from AppSetting with a relative path, then passes the call to
 * IRequestProvider and returns its result unchanged. The paging methods put the page index and a
 * fixed page size into the path, and the filter input travels separately through QueryAsync. The
 * report download, auth-string and PDF-creation methods choose between an overseas host and a
 * China host with a flag. The only state is the two dependencies set in the constructor.
 */
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Models.Oss;
using CyleVia.PortalApp.Services.RequestProvider;

namespace CyleVia.PortalApp.Services.Inspections;

public class InspectionService : IInspectionService
{
    /// <summary>
    /// Performs every HTTP call; the methods here only build the URL and choose the verb and result
    /// type.
    /// </summary>
    private readonly IRequestProvider _requestProvider;
    /// <summary>
    /// Supplies the hosts OrderApi, CnOrderApi, ReportHost and CnReportHost. Settings is read again
    /// on every call, so later calls see any change made to that object.
    /// </summary>
    private readonly AppSetting _appSetting;

    /// <summary>
    /// 业务接口基础部分
    /// </summary>
    private const string ApiInspUrlBase = "api/v1/inspections";
    /// <summary>
    /// These prefixes have no leading slash, so the final URL depends on how UriHelper.CombineUri
    /// joins them to the host.
    /// </summary>
    private const string ApiUrlReportBase = "api/v1/reports";
    private const string ApiUrlOssBase = "api/v1/oss";

    public InspectionService(AppSetting appSetting, IRequestProvider requestProvider)
    {
        _appSetting = appSetting;
        _requestProvider = requestProvider;
    }

    /// <summary>
    /// 获取预约信息
    /// </summary>
    /// <param name="id">Id</param>
    /// <param name="cancellation">取消</param>
    /// <returns></returns>
    public async Task<HttpResult<Inspection>> GetBooking(string id, CancellationToken? cancellation = null)
    {
        // The id is put into the path as given, so it must already be a valid path segment; for
        // example, id 42 gives the relative path api/v1/inspections/42.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiInspUrlBase}/{id}");

        return await _requestProvider.GetAsync<Inspection>(url, cancellation: cancellation).ConfigureAwait(false);
    }

    /// <summary>
    /// 获取预约预约列表
    /// </summary>
    /// <param name="input"></param>
    /// <param name="cancellation">取消</param>
    /// <param name="index">页码</param>
    /// <returns></returns>
    public async Task<HttpPageResult<InspectionList>> GetBookingPage(
        GetInspPageInput input,
        CancellationToken? cancellation = null,
        int index = 1)
    {
        // The page size is fixed at 10 in the path, so index 3 gives api/v1/inspections/3/10. The
        // filter input is sent through QueryAsync rather than the URL.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiInspUrlBase}/{index}/10");

        return await _requestProvider.QueryAsync<InspectionList, GetInspPageInput>(url, input, cancellation: cancellation)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// 分页获取验货报告检验单
    /// </summary>
    /// <param name="input"></param>
    /// <param name="cancellation">取消</param>
    /// <param name="index">页码</param>
    /// <returns></returns>
    public async Task<HttpPageResult<InspectionList>> GetReportPage(
        GetInspPageInput input,
        CancellationToken? cancellation = null,
        int index = 1)
    {
        // Uses the same paging shape as GetBookingPage but under the reports prefix; index 1 gives
        // api/v1/reports/1/10.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiUrlReportBase}/{index}/10");

        return await _requestProvider.QueryAsync<InspectionList, GetInspPageInput>(url, input, cancellation: cancellation)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// 获取之前的验货记录
    /// </summary>
    /// <param name="input"></param>
    /// <param name="cancellation">取消</param>
    /// <param name="index">页码</param>
    /// <returns></returns>
    public async Task<HttpPageResult<InspectionList>> GetOldInspList(
        GetInspOldPageInput input,
        CancellationToken? cancellation = null,
        int index = 1)
    {
        // History uses an old-page segment and a larger fixed page size of 20, so index 2 gives
        // api/v1/inspections/old-page/2/20.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiInspUrlBase}/old-page/{index}/20");

        return await _requestProvider.QueryAsync<InspectionList, GetInspOldPageInput>(url, input, cancellation: cancellation)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// 获取预约验货进度条
    /// </summary>
    /// <param name="id">Id</param>
    /// <param name="cancellation">取消</param>
    /// <returns></returns>
    public async Task<HttpResult<List<InspRunningStatusProBar>>> GetProgressBar(string id, CancellationToken? cancellation = null)
    {
        // The id selects the inspection, and the response is deserialized as a list of
        // progress-bar entries.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiInspUrlBase}/{id}/progresses");

        return await _requestProvider.GetAsync<List<InspRunningStatusProBar>>(url, cancellation: cancellation)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// 验货决议决策
    /// </summary>
    /// <param name="model"></param>
    /// <param name="cancellation"></param>
    /// <returns></returns>
    public async Task<HttpResult<SetInspDecisionOutput>> SetDecision(SetInspDecisionInput model, CancellationToken? cancellation)
    {
        // The inspection id is read from the model itself, so model must be non-null with InspId
        // set; the same model is then posted as the body.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiInspUrlBase}/{model.InspId}/make-decision");

        return await _requestProvider.PostAsync<SetInspDecisionOutput, SetInspDecisionInput>(url, model, cancellation: cancellation)
            .ConfigureAwait(false);
    }

    //获取 验货决议 收件人 邮箱
    public async Task<HttpResult<InspDecisionContactEmail>> GetDecisionContactEmail(string id, CancellationToken? cancellation = null)
    {
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiInspUrlBase}/{id}/decision-emails");

        return await _requestProvider.GetAsync<InspDecisionContactEmail>(url, cancellation).ConfigureAwait(false);
    }

    /// <summary>
    /// 提交预约
    /// </summary>
    /// <param name="model"></param>
    /// <param name="cancellation"></param>
    /// <returns></returns>
    public async Task<HttpResult<SetBookingOuput>> SetBooking(SetBookingInput model, CancellationToken? cancellation)
    {
        // Posts to the collection root with no id segment, unlike the per-inspection routes in
        // this class.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiInspUrlBase}");

        return await _requestProvider.PostAsync<SetBookingOuput, SetBookingInput>(url, model, cancellation: cancellation)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// 游客提交预约
    /// </summary>
    /// <param name="model">模型</param>
    /// <param name="cancellation">取消</param>
    /// <returns></returns>
    public async Task<HttpResult<SetBookingOuput>> SetGuestBooking(SetGuestBookingInput model, CancellationToken? cancellation)
    {
        // The guest route is a literal string that repeats the ApiInspUrlBase prefix, so changing
        // that constant does not move this route.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, "api/v1/inspections/save-guest");
        return await _requestProvider.PostAsync<SetBookingOuput, SetGuestBookingInput>(url, model, cancellation: cancellation)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// Requests storage credentials from the oss access-token route; no cancellation token is
    /// passed to the provider here.
    /// </summary>
    public async Task<HttpResult<OssStsCredentals>> GetOssAccess()
    {
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiUrlOssBase}/access-token");
        return await _requestProvider.GetAsync<OssStsCredentals>(url).ConfigureAwait(false);
    }


    /// <summary>
    /// 提交验货订单附件
    /// </summary>
    /// <param name="model"></param>
    /// <param name="cancellation"></param>
    /// <returns></returns>
    public async Task<HttpResult<string>> SetInspAttach(
        SetInspAttachInput model,
        CancellationToken? cancellation)
    {
        // InspectionId in the model selects the inspection whose attachments route receives the
        // post, and the response is read as a plain string.
        var url = UriHelper.CombineUri(
            _appSetting.Settings.OrderApi,
            $"{ApiInspUrlBase}/{model.InspectionId}/attachments");

        return await _requestProvider.PostAsync<string, SetInspAttachInput>(url, model, cancellation: cancellation)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// 删除订单附件
    /// </summary>
    /// <param name="model"></param>
    /// <param name="cancellation"></param>
    /// <returns></returns>
    public async Task<HttpResult<string>> DelInspAttach(
        DelInspAttachInput model,
        CancellationToken? cancellation)
    {
        // Both ids come from the model and form a per-attachment path; for example, inspection 7
        // and attachment 9 give api/v1/inspections/7/attachments/9.
        var url = UriHelper.CombineUri(
            _appSetting.Settings.OrderApi,
            $"{ApiInspUrlBase}/{model.InspectionId}/attachments/{model.AttachId}");

        return await _requestProvider.DeleteAsync<string>(url, cancellation)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// 游客模式下删除订单附件
    /// </summary>
    /// <param name="model">模型</param>
    /// <param name="cancellation">取消</param>
    /// <returns></returns>
    public async Task<HttpResult<string>> DelGuestInspAttach(
        DelInspAttachInput model,
        CancellationToken? cancellation)
    {
        // The guest variant adds Sign and Timestamp as two more raw path segments after the
        // attachment id, giving .../attachments/9/{Sign}/{Timestamp}. Both values must be set and
        // usable in a path.
        var url = UriHelper.CombineUri(
            _appSetting.Settings.OrderApi,
            $"{ApiInspUrlBase}/{model.InspectionId}/attachments/{model.AttachId}/{model.Sign}/{model.Timestamp}");

        return await _requestProvider.DeleteAsync<string>(url, cancellation)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// 获取订单附件列表
    /// </summary>
    /// <param name="id">订单Id</param>
    /// <param name="attachType">附件类型</param>
    /// <param name="cancellation">取消</param>
    /// <returns></returns>
    public async Task<HttpResult<List<InspectionAttach>>> GetInspAttachList(string id, int attachType, CancellationToken? cancellation = null)
    {
        // attachType is sent in the query string, and as an int it is inserted without encoding; a
        // value of 2 gives attachments?attachType=2.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi,
            $"{ApiInspUrlBase}/{id}/attachments?attachType={attachType}");

        return await _requestProvider.GetAsync<List<InspectionAttach>>(url, cancellation).ConfigureAwait(false);
    }

    #region 验货流程

    /// <summary>
    /// 获取商品信息 Id
    /// </summary>
    /// <param name="id">Id</param>
    /// <param name="cancellation">取消</param>
    /// <returns></returns>
    public async Task<HttpResult<List<InspOrderItem>>> GetInspOrderItemList(string id, CancellationToken? cancellation = null)
    {
        // Returns the order items listed under the given inspection id.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiInspUrlBase}/{id}/order-items");

        return await _requestProvider.GetAsync<List<InspOrderItem>>(url, cancellation: cancellation).ConfigureAwait(false);
    }

    /// <summary>
    /// 获取验货报告列表
    /// </summary>
    /// <param name="id">Id</param>
    /// <param name="cancellation">取消</param>
    /// <returns></returns>
    public async Task<HttpResult<List<InspectionReport>>> GetInspReportList(string id, CancellationToken? cancellation = null)
    {
        // Stays under the inspections prefix and is keyed by inspection id, unlike GetReport,
        // which uses the reports prefix.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiInspUrlBase}/{id}/reports");

        return await _requestProvider.GetAsync<List<InspectionReport>>(url, cancellation: cancellation).ConfigureAwait(false);
    }

    /// <summary>
    /// 获取报告备注问题
    /// </summary>
    /// <param name="id">Id</param>
    /// <param name="cancellation">取消</param>
    /// <returns></returns>
    public async Task<HttpResult<List<InspRepProblemRemark>>> GetReportProblemRemarkList(string id, CancellationToken? cancellation = null)
    {
        // Reads the problem remarks under the given inspection id; the token is passed to GetAsync
        // by position rather than by name.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiInspUrlBase}/{id}/problem-remarks");

        return await _requestProvider.GetAsync<List<InspRepProblemRemark>>(url, cancellation).ConfigureAwait(false);
    }

    /// <summary>
    /// 获取预约预约人列表
    /// </summary>
    /// <param name="cancellation">取消</param>
    /// <returns></returns>
    public async Task<HttpResult<List<InspBookingBy>>> GetBookingByList(CancellationToken? cancellation = null)
    {
        // Takes no id, so every call requests the same fixed route.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiInspUrlBase}/booking-by-list");

        return await _requestProvider.GetAsync<List<InspBookingBy>>(url, cancellation: cancellation).ConfigureAwait(false);
    }

    /// <summary>
    /// 获取发送报表列表
    /// </summary>
    /// <param name="id">Id</param>
    /// <param name="cancellation">取消</param>
    /// <param name="topNumber">历史发送召回人数（默认全部）</param>
    /// <returns></returns>
    public async Task<HttpResult<List<InspSendReport>>> GetSendReportList(string id, CancellationToken? cancellation = null, int topNumber = -1)
    {
        // topNumber is always put into the query; when the caller gives no limit, -1 is sent, as
        // in send-reports?topNumber=-1.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiInspUrlBase}/{id}/send-reports?topNumber={topNumber}");

        return await _requestProvider.GetAsync<List<InspSendReport>>(url, cancellation).ConfigureAwait(false);
    }

    /// <summary>
    /// 订单重新编辑
    /// </summary>
    /// <param name="id">Id</param>
    /// <param name="status">status</param>
    /// <param name="cancellation">取消</param>
    /// <returns></returns>
    public async Task<HttpResult<string>> ReEdit(string id, int status, CancellationToken? cancellation)
    {
        // Both id and status are path segments, e.g. re-edit/42/1. An empty anonymous object fills
        // the body argument because every input is already in the URL.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiInspUrlBase}/re-edit/{id}/{status}");

        return await _requestProvider.PostAsync<string>(url, new { }, cancellation: cancellation).ConfigureAwait(false);
    }

    /// <summary>
    /// 复制订单重新编辑
    /// </summary>
    /// <param name="model">模型</param>
    /// <param name="cancellation">取消</param>
    /// <returns></returns>
    public async Task<HttpResult<InspectionCopyOutput>> CopyInspection(InspectionCopy model, CancellationToken? cancellation)
    {
        // The copy parameters travel only in the posted model, because the route has no id
        // segment.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiInspUrlBase}/copy");

        return await _requestProvider.PostAsync<InspectionCopyOutput, InspectionCopy>(url, model, cancellation: cancellation)
            .ConfigureAwait(false);
    }

    #endregion

    #region 验货报告部分

    /// <summary>
    /// 获取验货报告
    /// </summary>
    /// <param name="id">Id</param>
    /// <param name="cancellation">取消</param>
    /// <returns></returns>
    public async Task<HttpResult<RepReport>> GetReport(string id, CancellationToken? cancellation = null)
    {
        // The id goes directly under the reports prefix, e.g. api/v1/reports/42.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiUrlReportBase}/{id}");

        return await _requestProvider.GetAsync<RepReport>(url, cancellation: cancellation).ConfigureAwait(false);
    }

    /// <summary>
    /// 验证验货报告pdf文件是否存在
    /// </summary>
    /// <param name="id">Id</param>
    /// <param name="cancellation">取消</param>
    /// <returns></returns>
    public async Task<HttpResult<RepReportCheckExistsOutput>> CheckExistsRepPdf(string id, CancellationToken? cancellation)
    {
        // Queries exists-pdf/{id}; the returned output describes whether the report PDF is
        // present.
        var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiUrlReportBase}/exists-pdf/{id}");

        return await _requestProvider.GetAsync<RepReportCheckExistsOutput>(url, cancellation: cancellation)
            .ConfigureAwait(false);
    }

    /// <summary>
    /// 获取下载Pdf报告路径
    /// </summary>
    /// <param name="pathAndName">下载路径和文件名</param>
    /// <param name="title">标题</param>
    /// <param name="cancellation">取消</param>
    /// <param name="isOverSea">是否为海外服务器</param>
    /// <returns></returns>
    public async Task<HttpResult<string>> DownloadReportPdf(string pathAndName, string title, CancellationToken? cancellation, bool isOverSea = true)
    {
        // Path and title go through TextHelper.EncodeUrl before becoming query values. These are
        // the only values in this class that are not inserted into the URL raw.
        pathAndName = TextHelper.EncodeUrl(pathAndName);
        title = TextHelper.EncodeUrl(title);
        // With the default isOverSea of true the download goes to OrderApi; with false it goes to
        // CnOrderApi.
        var server = isOverSea ? _appSetting.Settings.OrderApi : _appSetting.Settings.CnOrderApi;

        var url = UriHelper.CombineUri(server,
            $"{ApiUrlReportBase}/download-report-pdf?path={pathAndName}&title={title}");

        return await _requestProvider.GetAsync<string>(url, cancellation).ConfigureAwait(false);
    }

    /// <summary>
    /// 获取验货报告API授权串
    /// </summary>
    /// <param name="id">Id</param>
    /// <param name="cancellation">取消</param>
    /// <param name="isOverSea">是否为海外服务器</param>
    /// <returns></returns>
    public async Task<HttpResult<RepReportAuthStringOutput>> GetReportApiAuthString(string id, CancellationToken? cancellation = null, bool isOverSea = true)
    {
        // Uses the same host choice as DownloadReportPdf: true selects OrderApi and false selects
        // CnOrderApi.
        var server = isOverSea ? _appSetting.Settings.OrderApi : _appSetting.Settings.CnOrderApi;

        var url = UriHelper.CombineUri(server, $"{ApiUrlReportBase}/api-auth-string/{id}");

        return await _requestProvider.GetAsync<RepReportAuthStringOutput>(url, cancellation).ConfigureAwait(false);
    }

    /// <summary>
    /// 发起Pdf生成请求
    /// </summary>
    /// <param name="param"></param>
    /// <param name="isOverSea"></param>
    /// <returns></returns>
    public async Task<HttpAjaxResult> CreateReportPdf(string param, bool isOverSea = true)
    {
        // PDF creation goes to a separate host pair, ReportHost or CnReportHost, instead of the
        // order API.
        var reportHost = isOverSea ? _appSetting.Settings.ReportHost : _appSetting.Settings.CnReportHost;
        // param is appended right after the actionType value with no separator, so the caller must
        // include its own leading "&"; for example, "&id=5" gives
        // actionType=create_online_rpt_pdf&id=5.
        var url = UriHelper.CombineUri(reportHost, $"ajax/api.ashx?actionType=create_online_rpt_pdf{param}");

        // Uses GetAjaxAsync and returns HttpAjaxResult rather than the HttpResult wrapper, and it
        // passes no cancellation token.
        return await _requestProvider.GetAjaxAsync(url).ConfigureAwait(false);
    }

    #endregion
}
