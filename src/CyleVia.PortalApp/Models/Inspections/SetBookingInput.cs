using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections;

/// <summary>
/// 客戶端訂單
/// </summary>
public class SetBookingInput
{
    /// <summary>
    /// CO ID
    /// </summary>
    public Guid? InspectionId { get; set; }

    /// <summary>
    /// Y： 表示保存，向Booking-list 推送通知
    /// N： 僅保存，不向Booking-list 推送通知
    /// </summary>
    public string SaveType { get; set; }

    /// <summary>
    /// 修改類型
    /// </summary>
    public string ModType { get; set; }

    /// <summary>
    /// 服務類型ID
    /// </summary>
    public int ServiceTypeId { get; set; }

    /// <summary>
    /// 服務日期        -> YYYY-MM-DD  ----------------> 作為：orderBookingDateFrom 和 orderBookingDateTo 兩個欄位合併為一欄；
    /// </summary>
    public DateTime? InspectionDate { get; set; }

    /// <summary>
    /// 出貨日期-> YYYY-MM-DD -----------------> 作為：shipment_date：
    /// </summary>
    public DateTime? ShipmentDate { get; set; }

    /// <summary>
    /// 客戶參考編號
    /// </summary>
    public string ClientReference { get; set; }

    /// <summary>
    /// 只允許下達訂單之後三天內，才能做日期變更;
    /// Null 和 1 表示 可以進行日期變更，
    /// 2表示不可以修改，
    /// 0 表示 後台需要修正。
    /// </summary>
    public byte? NotAllowedChangeDate { get; set; }

    /// <summary>
    /// 驗廠類別，
    /// 1：返工  2： 工廠驗  3： Onsite Audit
    /// </summary>
    public int InspectionType { get; set; }

    /// <summary>
    /// 返工時被驗的原驗廠訂單ID
    /// </summary>
    public Guid? ReferenceInspectionId { get; set; }

    /// <summary>
    /// 返工時被驗的原驗廠訂單编号
    /// </summary>
    public string ReferenceInspectionNo { get; set; }

    /// <summary>
    /// 返工情況
    /// </summary>
    public string ReInspectionComments { get; set; }

    /// <summary>
    /// 業務指定結束時間;
    /// YYYY-MM-dd HH:mm:ss 格式的日期时间
    /// </summary>
    public DateTime? InspectionEndDate { get; set; }

    /// <summary>
    /// 目的地ID;
    /// 字符串型IDS，如果需要同时检索多个目的地，
    /// 用半角的逗号分开。格式NONE,102,134
    /// </summary>
    public string DestCountryId { get; set; }

    /// <summary>
    /// 目的地國家名
    /// </summary>
    public string DestCountryName { get; set; }

    /// <summary>
    /// 目的地國家名(EN)
    /// </summary>
    public string DestCountryNameEn { get; set; }

    /// <summary>
    /// 柜型: 20Container数
    /// </summary>
    public byte? Container20 { get; set; }

    /// <summary>
    /// 柜型: 40Container数
    /// </summary>       
    public byte? Container40 { get; set; }

    /// <summary>
    /// 柜型: 40HQContainer数
    /// </summary>       
    public byte? Container40HQ { get; set; }

    /// <summary>
    /// 柜型: Other数
    /// </summary>       
    public byte? ContainerOtherQty { get; set; }

    /// <summary>
    /// 柜型: Other类型
    /// </summary>       
    public string ContainerOther { get; set; }

    /// <summary>
    /// 審核標準
    /// </summary>       
    public string AuditStandard { get; set; }

    /// <summary>
    /// 審核工廠通知
    ///  Y: Announced, N: Unannounced
    /// </summary>
    public string AnnouncedType { get; set; }

    /// <summary>
    /// 會員類別
    /// 1:過往認証關連工廠
    /// 2:過往認証關連集團
    /// 3:Sedex	4:BSCI
    /// 5:Smeta 	6:EJF 
    /// 7:過往認証關連工廠 (WIS)
    /// 8:過往認証關連集團 (WIS）
    /// </summary>
    public string MemberType { get; set; }

    /// <summary>
    /// Sedex 公司號
    /// </summary>
    public string SedexCompanyNo { get; set; }

    /// <summary>
    /// Sedex 場所ID
    /// </summary>
    public string SedexSiteNo { get; set; }

    /// <summary>
    /// [必填]工廠 ID(string Guid 類型)
    /// </summary>
    public Guid? FactoryId { get; set; }

    /// <summary>
    /// 產品種類
    /// </summary>
    public string ProductCate { get; set; }

    /// <summary>
    /// 產品類別
    /// </summary>
    public string ProductFamily { get; set; }

    /// <summary>
    /// 產品名稱
    /// </summary>
    public string ProductName { get; set; }

    /// <summary>
    /// 是否依標準AQL進行抽樣
    /// </summary>
    public string AqlIsStandard { get; set; }

    /// <summary>
    /// 標準AQL， 
    /// eg:S-1,S-2,S-3,S-4,I,II,III,IV,S
    /// </summary>
    public string AqlLevel { get; set; }

    /// <summary>
    /// 標準AQL， 
    /// eg:S-1,S-2,S-3,S-4,I,II,III,IV,S
    /// </summary>
    public string AqlLevelVal { get; set; }

    /// <summary>
    /// 標準AQL， 
    /// eg:S-1,S-2,S-3,S-4,I,II,III,IV,S
    /// </summary>
    public string AqlLevelText { get; set; }

    /// <summary>
    /// AQL是否自定义
    /// </summary>
    public string AqlCr { get; set; }

    /// <summary>
    /// 标准AQLCR eg:0%, 0.65%, 1.0%, 2.5%, 4.0%, 6.5%
    /// </summary>
    public string AqlCrText { get; set; }

    /// <summary>
    /// 自定义AQL的判定參考值Cr
    /// </summary>
    public string AqlCrAllowed { get; set; }

    /// <summary>
    /// AQL是否自定义
    /// </summary>
    public string AqlMa { get; set; }

    /// <summary>
    /// 标准AQLMa  eg:0%, 0.65%, 1.0%, 2.5%, 4.0%, 6.5%
    /// </summary>
    public string AqlMaText { get; set; }

    /// <summary>
    /// 自定义AQL的判定參考值Ma
    /// </summary>
    public string AqlMaAllowed { get; set; }

    /// <summary>
    /// AQL是否自定义 
    /// </summary>
    public string AqlMi { get; set; }

    /// <summary>
    /// 标准AQLMi eg:0%, 0.65%, 1.0%, 2.5%, 4.0%, 6.5%
    /// </summary>
    public string AqlMiText { get; set; }

    /// <summary>
    /// 自定义AQL的判定參考值Mi
    /// </summary>
    public string AqlMiAllowed { get; set; }

    /// <summary>
    /// 抽樣數表代號
    /// </summary>
    public string AqlSampleSize { get; set; }

    /// <summary>
    /// 其他產品名稱
    /// </summary>
    public string OptionalProdName { get; set; }

    /// <summary>
    /// 產品清單
    /// </summary>
    public List<SetBookingProductInput> OrderItems { get; set; }

    /// <summary>
    /// 樣品類別
    /// </summary>
    [JsonPropertyAttribute("saveRefSampleTypeId")]
    public int? SavingReferenceSampleTypeId { get; set; }

    /// <summary>
    /// 其他類別说明
    /// </summary>
    [JsonPropertyAttribute("saveRefSampleName")]
    public string SavingReferenceSampleName { get; set; }

    /// <summary>
    /// 說明
    /// </summary>
    [JsonPropertyAttribute("saveRefSampleComm")]
    public string SavingReferenceSampleComments { get; set; }

    /// <summary>
    /// 其他特殊需求
    /// </summary>
    [JsonPropertyAttribute("specialReq")]
    public List<SetBookingSpecialReqInput> SpecialReqList { get; set; }

    /// <summary>
    /// Enum type
    /// (會員類別=2)
    /// </summary>
    public string Smeta { get; set; }

    /// <summary>
    /// String type: Labor,  HS,  HR,  EMS
    /// (會員類別=2)
    /// </summary>
    public string Pillar { get; set; }

    /// <summary>
    /// 其他EJF类别
    /// </summary>
    public string SmetaOther { get; set; }

    /// <summary>
    /// 客戶特別字段
    /// </summary>
    public List<AuditFieldItem> AuditFieldList { get; set; }

    /// <summary>
    /// 未到最小生產數量
    /// </summary>
    public string NotMetMinQty { get; set; }

    /// <summary>
    /// 抄送列表
    /// </summary>
    public List<SetBookingSendCopyToInput> SendCopyTo { get; set; }

    /// <summary>
    /// 订单类型，本地化时应填 1
    /// </summary>
    public int BookingType { get; set; } = 1;
}
