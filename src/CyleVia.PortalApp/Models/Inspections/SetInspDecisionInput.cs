using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections;

/// <summary>
/// 保存审核决定
/// </summary>
public class SetInspDecisionInput
{
    /// <summary>
    /// inspection对象ID
    /// </summary>
    [JsonProperty("inspId")]
    public string InspId { get; set; }

    /// <summary>
    /// 新发送对象ID；
    /// </summary>
    [JsonProperty("newSendId")]
    public string NewSendId { get; set; }

    /// <summary>
    /// 新检验码
    /// </summary>
    [JsonProperty("newVerifyCode")]
    public string NewVerifyCode { get; set; }

    /// <summary>
    /// P：通过  F: 不通过 
    /// </summary>
    [JsonProperty("act")]
    public string Act { get; set; }

    /// <summary>
    /// 通知人姓名
    /// </summary>
    [JsonProperty("name")]
    public string Name { get; set; }

    /// <summary>
    /// 收件人，必填
    /// </summary>
    [JsonProperty("to")]
    public string To { get; set; }

    /// <summary>
    /// 抄件人，邮箱，用#分隔多个邮箱
    /// </summary>
    [JsonProperty("cc")]
    public string Cc { get; set; }

    /// <summary>
    /// 密抄人，邮箱，用#分隔多个邮箱
    /// </summary>
    [JsonProperty("bcc")]
    public string Bcc { get; set; }

    /// <summary>
    /// 备注信息，常用于存储拒绝理由
    /// </summary>
    [JsonProperty("msg")]
    public string Msg { get; set; }

    /// <summary>
    /// 帐户不存在，是否发送链接邮件，1：发送，其他不发送
    /// (emailCheck = null and sendEmail == 1)
    /// </summary>
    [JsonProperty("sendEmail")]
    public string SendEmail { get; set; }

    /// <summary>
    /// 是预览还是确认 预览发：Y
    /// </summary>
    [JsonProperty("isPreview")]
    public string IsPreview { get; set; }

    /// <summary>
    /// email顯示的操作人字符串，留空默认為 client service team
    /// </summary>
    [JsonProperty("byName")]
    public string ByName { get; set; }

    /// <summary>
    /// 分享報告时为 Y
    /// </summary>
    [JsonProperty("isShareReport")]
    public string IsShareReport { get; set; }

    /// <summary>
    /// 返工 Y
    /// </summary>
    [JsonProperty("isReInsp")]
    public string IsReInsp { get; set; }

    /// <summary>
    /// 客户要求返工
    /// </summary>
    [JsonProperty("reInspReq")]
    public string ReInspReq { get; set; }

    /// <summary>
    ///  客户要求返工付费方，只有在返工（reInsp）是 Y 时，
    /// </summary>
    [JsonProperty("reInspPaidBy")]
    public string ReInspPaidBy { get; set; }
}
