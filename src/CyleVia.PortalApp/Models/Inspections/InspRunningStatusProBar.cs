using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections;

/// <summary>
/// 进度条状态资讯
/// </summary>
public class InspRunningStatusProBar
{
    /// <summary>
    /// 标题
    /// </summary>
    [JsonProperty("title")]
    public string Title { get; set; }
    /// <summary>
    /// 说明
    /// </summary>
    [JsonProperty("description")]
    public string Description { get; set; }
    /// <summary>
    /// 日期
    /// </summary>
    [JsonProperty("date")]
    public string Date { get; set; }
    /// <summary>
    /// 时间
    /// </summary>
    [JsonProperty("time")]
    public string Time { get; set; }
    /// <summary>
    /// 状态（0：处理中， 1：处理完成）
    /// </summary>
    [JsonProperty("status")]
    public int Status { get; set; }
    /// <summary>
    /// 是否为主要状态 （0：子状态， 1：主状态）
    /// </summary>
    [JsonProperty("primary")]
    public int Primary { get; set; }
    /// <summary>
    /// 保存到数据库对照用 当前状态标记
    /// </summary>
    [JsonProperty("currStatus")]
    public int CurrStatus { get; set; }
    /// <summary>
    /// 各状态流转 判断依据
    /// </summary>
    [JsonProperty("operation")]
    public string Operation { get; set; }

    /// <summary>
    /// QC拍摄图片 （10004； 10014； 10032； 10039）
    /// </summary>
    [JsonProperty("qcPhotos")]
    public string QcPhotos { get; set; }

    /// <summary>
    /// 检查员现场拍摄图片 （10005； 10013； 10033； 10038）
    /// </summary>
    [JsonProperty("onsitePhotos")]
    public string OnsitePhotos { get; set; }

    /// <summary>
    /// COC图片 （10029）
    /// </summary>
    [JsonProperty("cocPhotos")]
    public string CocPhotos { get; set; }

    /// <summary>
    /// Draft Report图片 （10030）
    /// </summary>
    [JsonProperty("draftRptPhotos")]
    public string DraftRptPhotos { get; set; }

    /// <summary>
    /// 用于检索拍摄图片用ID
    /// </summary>
    [JsonProperty("qcIDs")]
    public string QcIDs { get; set; }
}
