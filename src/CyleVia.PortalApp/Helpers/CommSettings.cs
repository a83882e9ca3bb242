using System.Xml.Serialization;

namespace CyleVia.PortalApp.Helpers
{
    /// <summary>
    /// Every member has an explicit number, so members can be reordered or renamed without changing
    /// values. Changing a number changes which dictionary type it matches, so leave the numbers as
    /// they are.
    /// </summary>
    public enum EnumDictTypeID
    {
        /// <summary>
        /// 关于VTrust
        /// </summary>
        AboutCyleVia = 1001,
        /// <summary>
        /// 公司活跃度
        /// </summary>
        CompanyActivity = 1002,
        /// <summary>
        /// 行业
        /// </summary>
        Industry = 1003,
        /// <summary>
        /// 公司年限
        /// </summary>
        CompanyYearly = 1004,
        /// <summary>
        /// 专业领域
        /// </summary>
        FieldsOfExpertise = 1005,
        /// <summary>
        /// 工作地点
        /// </summary>
        WorkingPlace = 1006,

        /// <summary>
        /// 服务类型
        /// </summary>
        ServiceTypeID = 1007,
        /// <summary>
        /// 产品缩略单位
        /// </summary>
        ProductOrderUnit = 1008,

        /// <summary>
        /// The AQL level is in the 1000 range, but the critical, major and minor IDs use 9 to 11.
        /// Keep each number exactly as written.
        /// </summary>
        AQLLevelID = 1009,
        AQLCriticalID = 9,
        AQLMajorID = 10,
        AQLMinorID = 11,

        /// <summary>
        /// 产品单位
        /// </summary>
        ProductDetailsUnit = 1012,

        /// <summary>
        /// Supplier and factory types use 76 and 77, outside the 1000 range.
        /// </summary>
        SupplierType = 76,

        FactoryType = 77,

        /// <summary>
        /// The Index entries run from 1014 to 1020 in sequence.
        /// </summary>
        IndexOrderQty = 1014,
        IndexAQLLevelID = 1015,
        IndexAQLMajorID = 1016,
        IndexAQLMinorID = 1017,
        IndexUnitPrice = 1018,
        IndexTotalItem = 1019,
        IndexLocation = 1020
    }

    //检查状态
    public enum EnumInspRunningStatus
    {
        /// <summary>
        /// 草稿
        /// </summary>
        Draft = 0,
        /// <summary>
        /// 待确认
        /// </summary>
        AwaitingConfirmation = 10000,
        /// <summary>
        /// 已下单
        /// </summary>
        CreatedInMis = 10400,
        /// <summary>
        /// 派检中
        /// </summary>
        Scheduling = 10401,
        /// <summary>
        /// 检查中
        /// </summary>
        Inspecting = 10403,
        /// <summary>
        /// 报告审核
        /// </summary>
        ReportReview = 10404,
        /// <summary>
        /// 发送报告中
        /// </summary>
        ReportSending = 10405,
        /// <summary>
        /// 已完成
        /// </summary>
        Completed = 10499,
    }

    /// <summary>
    /// 检验通知方式
    /// </summary>
    public enum EnumInspectionAnnounceType
    {
        /// <summary>
        /// 通知检验
        /// </summary>
        Announce = 1,
        /// <summary>
        /// 半通知检验
        /// </summary>
        SemiAnnounce = 5,
        /// <summary>
        /// 突击检验
        /// </summary>
        Unannounce = 10,
    }
    /// <summary>
    /// 附件类型
    /// </summary>
    public enum EnumInspectionAttach
    {
        /// <summary>
        /// 产品列表
        /// </summary>
        Product = 1,
        /// <summary>
        /// Tests And Defects
        /// </summary>
        TestsAndDefects = 3,
        /// <summary>
        /// Optional Lab Testing
        /// </summary>
        OptionalLabTesting = 5,
        /// <summary>
        /// 验货说明 Instruction
        /// </summary>
        Instruction = 8,

        /// <summary>
        /// 审核模板
        /// </summary>
        AuditField = 10,
        /// <summary>
        /// Lab 测试报告
        /// </summary>
        Tests = 21,
        /// <summary>
        /// Photo 照片
        /// </summary>
        Defects = 25
    }

    //服务类型
    public enum EnumServiceType
    {
        //前期生产检验 PSI
        PSI = 1236,
        //措施跟进检验 TI
        TI = 4190,
        //深度生产检验 DPI
        DPI = 1245,
        //集装箱检验 CLS
        CLS = 1241,
        //成品验货 FA
        FA = 1243,
        //FAS
        FAS = 1431,

        //船前验货SA
        SA = 157,
        //收柜验货CA
        CA = 1401,
        //中期验货FI
        FI = 1425,
        //产前会议 PM
        PM = 1423,

        //样品检验SAS 
        SAS = 1247,

        //产前样品检验PPI
        PPI = 1237,
        //In-Line检验 ILI
        ILI = 1242,
        //shop floor
        SC = 168,
        // SP 
        SP = 167,
        //returns
        RE_PSI = 1235,
        //PBPI
        PBPI = 1238,
        //COC
        COC = 1246,
        //ETI
        ETI = 158,
        //CAA
        CAA = 1434,
        //TQA
        TQA = 1244,
        //Training
        Training = 1240,
        //Testing
        Testing = 1476,
        //生产过程管理检验 OTH
        OTH = 1239,
        //初期生产检验FAI
        FAI = 156,
    }

    /// <summary>
    /// These are const, so their values are copied into calling code at compile time. Callers must
    /// be rebuilt after a value changes.
    /// </summary>
    public struct StructPricePendingSeason
    {
        /// <summary>
        /// Reason code 100: no product category is set.
        /// </summary>
        public const int NoProductCategory = 100; // 缺少产品分类信息
        /// <summary>
        /// Reason code 200: no category price is set for the service area.
        /// </summary>
        public const int NoAreaPrice = 200; // 缺少服务地区的产品分类费用
    }

    /// <summary>
    /// 系统功能编码
    /// </summary>
    public struct StructSysFuncCode
    {
        /// <summary>
        /// Each code is wrapped in asterisks, and the whole string, asterisks included, is the
        /// code.
        /// </summary>
        public const string Reports = "*reports*";
        public const string Checklists = "*checklists*";
        public const string Dashboard = "*dashboard*";
        public const string Payments = "*payments*";
        /// <summary>
        /// The member name uses an underscore where the code has a dot, and the code is lower-case
        /// with hyphens.
        /// </summary>
        public const string Bookings_CompletedBookings = "*bookings.completed-bookings*";
    }
}
