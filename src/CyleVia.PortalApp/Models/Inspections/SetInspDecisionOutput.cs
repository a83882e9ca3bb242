using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections;

/// <summary>
/// 保存审核决定返回
/// </summary>
public class SetInspDecisionOutput
{
    /// <summary>
    /// 收件人，用#分隔多个邮箱
    /// </summary>
    [JsonProperty("to")]
    public string To { get; set; }

    /// <summary>
    /// 抄件人
    /// </summary>
    [JsonProperty("cc")]
    public string Cc { get; set; }

    /// <summary>
    /// 密抄人
    /// </summary>
    [JsonProperty("bcc")]
    public string Bcc { get; set; }

    /// <summary>
    /// 邮件标题
    /// </summary>
    [JsonProperty("subject")]
    public string Subject { get; set; }

    /// <summary>
    /// 邮件内容
    /// </summary>
    [JsonProperty("content")]
    public string Content { get; set; }

    /// <summary>
    ///  客户要求返工
    /// </summary>
    [JsonProperty("reInspReq")]
    public string ReInspReq { get; set; }

    /// <summary>
    /// 返工 Y/N
    /// </summary>
    [JsonProperty("reInsp")]
    public string ReInsp { get; set; }

    /// <summary>
    /// 验厂报告是否来自网站， Y / N
    /// </summary>
    [JsonProperty("fromSite")]
    public string FromSite { get; set; }

    /// <summary>
    /// 更新时生成的新ID
    /// </summary>
    [JsonProperty("id")]
    public string Id { get; set; }

    /// <summary>
    /// 是否有特别要求
    /// </summary>
    [JsonProperty("hasYourComment")]
    public string HasYourComment { get; set; }
}
