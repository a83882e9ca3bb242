/*
 * Carries the data for saving a booking: inspection and shipment dates, destination country,
 * container counts, audit options, factory, product category and the sampling settings, plus lists
 * of products, special requirements and copy recipients. Every scalar is a string, including dates
 * and quantities, so this class neither parses nor checks them. No attributes rename these
 * properties, so JSON names follow the property names and the serializer's naming policy.
 */
using System.Collections.Generic;
using System.Numerics;
using System.Text.Json.Serialization;

namespace CyleVia.PortalApp.Models;

public class SaveBookingModel {
    public string? SaveType { get; set; } = null;

    public string? Id { get; set; } = null;

    public string? ServiceTypeId { get; set; } = null;

    public string? InspectionDate { get; set; } = null;

    public string? ShipmentDate { get; set; } = null;

    public string? ClientReference { get; set; } = null;

    public string? ChangeInspDate { get; set; } = null;

    public string? InspectionType { get; set; } = null;

    /// <summary>
    /// Unlike the fields around them, these two are declared without a nullable marker, yet they
    /// still start as null, so readers should check for null all the same.
    /// </summary>
    public string PrevInspId { get; set; } = null;
    public string PrevInspNo { get; set; } = null;

    public string? DestCountryId { get; set; } = null;
    public string? DestCountryName { get; set; } = null;
    public string? DestCountryNameEn { get; set; } = null;

    /// <summary>
    /// The counts for each container size are strings, and ContainerOther sits beside a separate
    /// ContainerOtherQty string.
    /// </summary>
    public string? Container20 { get; set; } = null;
    public string? Container40 { get; set; } = null;
    public string? Container40HQ { get; set; } = null;
    public string? ContainerOtherQty { get; set; } = null;
    public string? ContainerOther { get; set; } = null;

    public string? AuditStandard { get; set; } = null;
    public string? InspectionEndDate { get; set; } = null;
    public string? AnnouncedType { get; set; } = null;
    public string? MemberType { get; set; } = null;
    public string? SedexCompanyNo { get; set; } = null;
    public string? SedexSiteNo { get; set; } = null;


    public string? FactoryId { get; set; } = null;

    public string? ProductCate { get; set; } = null;
    public string? ProductFamily { get; set; } = null;

    /// <summary>
    /// After the level fields, each of the Cr, Ma and Mi groups repeats the same three parts: a
    /// value, a Text field and an Allowed field.
    /// </summary>
    public string? AqlIsStandard { get; set; } = null;
    public string? AqlLevel { get; set; } = null;
    public string? AqlLevelVal { get; set; } = null;
    public string? AqlLevelText { get; set; } = null;

    public string? AqlCr { get; set; } = null;
    public string? AqlCrText { get; set; } = null;
    public string? AqlCrAllowed { get; set; } = null;
    public string? AqlMa { get; set; } = null;
    public string? AqlMaText { get; set; } = null;
    public string? AqlMaAllowed { get; set; } = null;
    public string? AqlMi { get; set; } = null;
    public string? AqlMiText { get; set; } = null;
    public string? AqlMiAllowed { get; set; } = null;
    public string? AqlSampleSize { get; set; } = null;
    public string? OptionalProdName { get; set; } = null; 

    /// <summary>
    /// The three lists have no initializer, so they stay null unless the caller or deserializer
    /// sets them; code that loops over them must handle null.
    /// </summary>
    public List<SaveBookingProductModel> BookingProduct { get; set; }
    public List<SaveBookingSpecialReqModel> SpecialReq { get; set; }
    public string? Smeta { get; set; } = null;
    public string? Pillar { get; set; } = null;
    public string? NotMetMinQty { get; set; } = null;
    public List<SaveBookingSendCopyToModel> SendCopyTo { get; set; }
}

/// <summary>
/// One entry of BookingProduct, giving order and item numbers, a quantity and three unit fields,
/// all as strings.
/// </summary>
public class SaveBookingProductModel {
    public string? ItemId { get; set; } = null;

    public string? ItemName { get; set; } = null;
    public string? OrderNo { get; set; } = null;

    public string? ItemNo { get; set; } = null;

    public string? OrderQty { get; set; } = null;

    public string? Unit { get; set; } = null;

    public string? UnitSets { get; set; } = null;

    public string? UnitOther { get; set; } = null;
}

/// <summary>
/// One entry of SendCopyTo, pairing an email address with a RepType string.
/// </summary>
public class SaveBookingSendCopyToModel {
    public string? Email { get; set; } = null;

    public string? RepType { get; set; } = null;
}
/// <summary>
/// One entry of SpecialReq, holding only free text.
/// </summary>
public class SaveBookingSpecialReqModel {
    public string? OtherComment { get; set; } = null;
}

/// <summary>
/// Both strings have no initializer, so they are null until assigned.
/// </summary>
public class SaveBookingUserContactModel {
    public string ContactName { get; set; }
    public string Email { get; set; }
}
