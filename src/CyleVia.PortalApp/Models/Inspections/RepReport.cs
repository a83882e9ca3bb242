namespace CyleVia.PortalApp.Models.Inspections;

/// <summary>
/// With no JsonProperty attributes, JSON keys come from these property names, underscores included
/// as in ClientName_En, so renaming a property changes its key. Non-nullable fields cannot tell
/// "absent" from a default. A missing ReportTemplateId, InspectionId or SupplierId reads as
/// Guid.Empty. A missing StartDate, EndDate, UpdatedAt or CreatedAt reads as DateTime.MinValue.
/// Missing ids such as SubmittedUserId or ConfirmedUserId read as 0. Only the nullable fields, like
/// OriginalReportId, ClientId, FactoryId, ParentId, ReportDate, SubmittedTime, ConfirmedTime and
/// PdfCreatedTime, keep null for a missing value. IsDeleted and Status are bytes, so
/// Newtonsoft.Json fails the whole read on a value outside 0 to 255. OrderQty is text here, while
/// SetBookingProductInput.OrderQty is an int sent as "qty", so copying between them needs a parse.
/// PdfFileSize is a nullable long, while ReportResult.FileSize is a string.
/// </summary>
public class RepReport
{
    /// <summary>
    /// ReportId
    /// </summary>       
    public Guid ReportId { get; set; }

    /// <summary>
    /// OriginalReportId
    /// </summary>       
    public Guid? OriginalReportId { get; set; }

    /// <summary>
    /// ReportTemplateId
    /// </summary>       
    public Guid ReportTemplateId { get; set; }

    /// <summary>
    /// ReportNo
    /// </summary>       
    public string ReportNo { get; set; }

    /// <summary>
    /// Category
    /// </summary>       
    public string ReportCate { get; set; }

    /// <summary>
    /// Report date
    /// </summary>       
    public DateTime? ReportDate { get; set; }

    /// <summary>
    /// logo
    /// </summary>       
    public string Logo { get; set; }

    /// <summary>
    /// Title
    /// </summary>       
    public string Title { get; set; }

    /// <summary>
    /// InspectionId
    /// </summary>       
    public Guid InspectionId { get; set; }

    /// <summary>
    /// InspectionNo
    /// </summary>       
    public string InspectionNo { get; set; }

    /// <summary>
    /// ClientId
    /// </summary>       
    public Guid? ClientId { get; set; }

    /// <summary>
    /// ClientName
    /// </summary>       
    public string ClientName { get; set; }

    /// <summary>
    /// ClientName_En
    /// </summary>       
    public string ClientName_En { get; set; }

    /// <summary>
    /// ClientAbbr
    /// </summary>       
    public string ClientAbbr { get; set; }

    /// <summary>
    /// SupplierId
    /// </summary>       
    public Guid SupplierId { get; set; }

    /// <summary>
    /// SupplierName
    /// </summary>       
    public string SupplierName { get; set; }

    /// <summary>
    /// SupplierName_En
    /// </summary>       
    public string SupplierName_En { get; set; }

    /// <summary>
    /// FactoryId
    /// </summary>       
    public Guid? FactoryId { get; set; }

    /// <summary>
    /// FactoryName
    /// </summary>       
    public string FactoryName { get; set; }

    /// <summary>
    /// FactoryName_En
    /// </summary>       
    public string FactoryName_En { get; set; }

    /// <summary>
    /// ServiceTypeId
    /// </summary>       
    public int ServiceTypeId { get; set; }

    /// <summary>
    /// ServiceTypeName
    /// </summary>       
    public string ServiceTypeName { get; set; }

    /// <summary>
    /// ServiceTypeAbbr
    /// </summary>       
    public string ServiceTypeAbbr { get; set; }

    /// <summary>
    /// PurchaseOrdeNo
    /// </summary>       
    public string OrderNo { get; set; }

    /// <summary>
    /// OrderQty
    /// </summary>       
    public string OrderQty { get; set; }

    /// <summary>
    /// OrderUnit
    /// </summary>       
    public string OrderUnit { get; set; }

    /// <summary>
    /// ProductName
    /// </summary>       
    public string ProductName { get; set; }

    /// <summary>
    /// ProductNo
    /// </summary>       
    public string ProductNo { get; set; }

    /// <summary>
    /// ProductCateId
    /// </summary>       
    public int ProductCateId { get; set; }

    /// <summary>
    /// StartDate
    /// </summary>       
    public DateTime StartDate { get; set; }

    /// <summary>
    /// EndDate
    /// </summary>       
    public DateTime EndDate { get; set; }

    /// <summary>
    /// LocationId
    /// </summary>       
    public int LocationId { get; set; }

    /// <summary>
    /// LocationName
    /// </summary>       
    public string LocationName { get; set; }

    /// <summary>
    /// LocationName_En
    /// </summary>       
    public string LocationName_En { get; set; }

    /// <summary>
    /// DestinationId
    /// </summary>       
    public string DestinationId { get; set; }

    /// <summary>
    /// DestinationName
    /// </summary>       
    public string DestinationName { get; set; }

    /// <summary>
    /// DestinationName_En
    /// </summary>       
    public string DestinationName_En { get; set; }

    /// <summary>
    /// RefInspectionMethodId
    /// </summary>       
    public Guid? RefInspectionMethodId { get; set; }

    /// <summary>
    /// RefInspectionMethodNo
    /// </summary>       
    public string RefInspectionMethodNo { get; set; }

    /// <summary>
    /// RefInspectionMethodName
    /// </summary>       
    public string RefInspectionMethodName { get; set; }

    /// <summary>
    /// RefInspectionMethodName_En
    /// </summary>       
    public string RefInspectionMethodName_En { get; set; }

    /// <summary>
    /// SubmittedUserId
    /// </summary>       
    public int SubmittedUserId { get; set; }

    /// <summary>
    /// SubmittedUserName
    /// </summary>       
    public string SubmittedUserName { get; set; }

    /// <summary>
    /// SubmittedTime
    /// </summary>       
    public DateTime? SubmittedTime { get; set; }

    /// <summary>
    /// ConfirmedUserId
    /// </summary>       
    public int ConfirmedUserId { get; set; }

    /// <summary>
    /// ConfirmedUserName
    /// </summary>       
    public string ConfirmedUserName { get; set; }

    /// <summary>
    /// ConfirmedTime
    /// </summary>       
    public DateTime? ConfirmedTime { get; set; }

    /// <summary>
    /// Conclusion
    /// </summary>       
    public string Conclusion { get; set; }

    /// <summary>
    /// PdfUrl
    /// </summary>       
    public string PdfUrl { get; set; }

    /// <summary>
    /// PdfCreatedTime
    /// </summary>       
    public DateTime? PdfCreatedTime { get; set; }

    /// <summary>
    /// PdfFileSize
    /// </summary>       
    public long? PdfFileSize { get; set; }

    /// <summary>
    /// WordUrl
    /// </summary>       
    public string WordUrl { get; set; }

    /// <summary>
    /// HtmlFileUrl
    /// </summary>       
    public string HtmlFileUrl { get; set; }

    /// <summary>
    /// InspectorOnSitePic
    /// </summary>       
    public string InspectorOnSitePic { get; set; }

    /// <summary>
    /// IsDeleted
    /// </summary>       
    public byte IsDeleted { get; set; }

    /// <summary>
    /// Status
    /// </summary>       
    public byte Status { get; set; }

    /// <summary>
    /// UpdatedFrom
    /// </summary>       
    public string UpdatedFrom { get; set; }

    /// <summary>
    /// InspectorId
    /// </summary>       
    public int? InspectorId { get; set; }

    /// <summary>
    /// InspectorName
    /// </summary>       
    public string InspectorName { get; set; }

    /// <summary>
    /// UpdatedUserId
    /// </summary>       
    public int UpdatedUserId { get; set; }

    /// <summary>
    /// UpdatedUserName
    /// </summary>       
    public string UpdatedUserName { get; set; }

    /// <summary>
    /// UpdatedAt
    /// </summary>       
    public DateTime UpdatedAt { get; set; }

    /// <summary>
    /// CreatedUserId
    /// </summary>       
    public int CreatedUserId { get; set; }

    /// <summary>
    /// CreatedUserName
    /// </summary>       
    public string CreatedUserName { get; set; }

    /// <summary>
    /// CreatedAt
    /// </summary>       
    public DateTime CreatedAt { get; set; }

    /// <summary>
    /// CsId
    /// </summary>       
    public int? CsId { get; set; }

    /// <summary>
    /// CsName
    /// </summary>       
    public string CsName { get; set; }

    /// <summary>
    /// TechManagerId
    /// </summary>       
    public int? TechManagerId { get; set; }

    /// <summary>
    /// TechManagerName
    /// </summary>       
    public string TechManagerName { get; set; }

    /// <summary>
    /// AllInspectorName
    /// </summary>       
    public string AllInspectorName { get; set; }

    /// <summary>
    /// PreTechManagerId
    /// </summary>       
    public int PreTechManagerId { get; set; }

    /// <summary>
    /// PreTechManagerName
    /// </summary>       
    public string PreTechManagerName { get; set; }

    /// <summary>
    /// TitleAlias
    /// </summary>       
    public string TitleAlias { get; set; }

    /// <summary>
    /// ReportType
    /// </summary>       
    public string ReportType { get; set; }

    /// <summary>
    /// Configs
    /// </summary>       
    public string Configs { get; set; }

    /// <summary>
    /// ClientReference
    /// </summary>       
    public string ClientReference { get; set; }

    /// <summary>
    /// ClientPublicName
    /// </summary>       
    public string ClientPublicName { get; set; }

    /// <summary>
    /// ParentId
    /// </summary>       
    public Guid? ParentId { get; set; }
}
