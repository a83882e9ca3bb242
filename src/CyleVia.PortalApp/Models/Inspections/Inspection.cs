/*
 * Holds one inspection's full record as exchanged in JSON through Newtonsoft attributes: its
 * identity and links to other inspections, service and product, order and AQL sampling, factory
 * and supplier contacts, status and MIS tracking, payment and charges, conclusions and audit
 * stamps. Every member is a plain auto-property, so the class checks nothing and derives nothing;
 * each value is whatever the JSON or the caller supplies. Non-nullable value types come out as 0,
 * Guid.Empty or DateTime.MinValue when their key is absent, while nullable ones stay null. Order
 * lines for the same inspection are held in InspOrderItem, which points back here through
 * InspectionId.
 */
using System;
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections
{
    public class Inspection
    {
        /// <summary>
        /// The JSON keys here are short ("id", "no", "ref") and differ from the property names, so
        /// search payloads by key, not by property name. The same Guid is keyed "inspectionId" in
        /// InspOrderItem and "inspectionID" in InspectionList.
        /// </summary>
        [JsonProperty("id")]
        public Guid InspectionId { get; set; }
        [JsonProperty("no")]
        public string InspectionNo { get; set; }
        [JsonProperty("ref")]
        public string ClientReference { get; set; }
        /// <summary>
        /// Nullable, so a record that refers to no other inspection carries null here.
        /// ReferenceInspectionNo and ReInspectionComments are separate strings that the class never
        /// checks against this id.
        /// </summary>
        [JsonProperty("referenceInspectionId")]
        public Guid? ReferenceInspectionId { get; set; }
        [JsonProperty("referenceInspectionNo")]
        public string ReferenceInspectionNo { get; set; }
        [JsonProperty("reInspectionComments")]
        public string ReInspectionComments { get; set; }
        /// <summary>
        /// The MIS id and number are kept apart from InspectionId and InspectionNo. Either may be
        /// null or empty on its own, since nothing here ties them together.
        /// </summary>
        [JsonProperty("misInspectionId")]
        public Guid? MisInspectionId { get; set; }
        [JsonProperty("misInspectionNo")]
        public string MisInspectionNo { get; set; }
        [JsonProperty("formType")]
        public byte FormType { get; set; }
        [JsonProperty("userId")]
        public int UserId { get; set; }
        [JsonProperty("salesmanId")]
        public int SalesmanId { get; set; }

        [JsonProperty("serviceTypeId")]
        public int ServiceTypeId { get; set; }

        [JsonProperty("serviceTypeAbbr")]
        public string ServiceTypeAbbr { get; set; }


        [JsonProperty("serviceTypeName")]
        public string ServiceTypeName { get; set; }
        [JsonProperty("inspectionType")]
        public byte InspectionType { get; set; }


        [JsonProperty("inspectionDate")]
        public DateTime? InspectionDate { get; set; }

        [JsonProperty("shipmentDate")]
        public DateTime? ShipmentDate { get; set; }
        /// <summary>
        /// Held as a byte, like the other flag-style members below, rather than a bool. The class
        /// sets no limit on it beyond the byte range of 0 to 255.
        /// </summary>
        [JsonProperty("notAllowedChangeDate")]
        public byte NotAllowedChangeDate { get; set; }

        [JsonProperty("reportReceivedOn")]
        public DateTime? ReportReceivedOn { get; set; }


        [JsonProperty("productCateId")]
        public int ProductCateId { get; set; }


        [JsonProperty("productCateName")]
        public string ProductCateName { get; set; }


        [JsonProperty("productName")]
        public string ProductName { get; set; }


        [JsonProperty("productItemNo")]
        public string ProductItemNo { get; set; }


        /// <summary>
        /// ProductAllCateId is a string while ProductCateId is an int. It is carried as text and
        /// never parsed here.
        /// </summary>
        [JsonProperty("productAllCateId")]
        public string ProductAllCateId { get; set; }

        [JsonProperty("orderNo")]
        public string OrderNo { get; set; }

        [JsonProperty("orderQty")]
        public int OrderQty { get; set; }

        [JsonProperty("orderUnit")]
        public string OrderUnit { get; set; }

        [JsonProperty("orderUnitOther")]
        public string OrderUnitOther { get; set; }

        [JsonProperty("orderStyleCount")]
        public int? OrderStyleCount { get; set; }

        /// <summary>
        /// Unlike InspOrderItem, whose keys begin with "aQL", the AQL keys here begin with a
        /// capital "AQL". Newtonsoft writes keys exactly as given, so the two classes serialize
        /// these fields with different casing. When reading, Newtonsoft falls back to a
        /// case-insensitive match if no exact key is found. The Accepted values are strings, so any
        /// arithmetic on them needs parsing first.
        /// </summary>
        [JsonProperty("AQLLevelId")]
        public int AQLLevelId { get; set; }

        [JsonProperty("AQLLevel")]
        public string AQLLevel { get; set; }

        [JsonProperty("AQLLevelName")]
        public string AQLLevelName { get; set; }

        [JsonProperty("AQLCriticalId")]
        public int AQLCriticalId { get; set; }

        [JsonProperty("AQLCritical")]
        public string AQLCritical { get; set; }

        [JsonProperty("AQLCriticalAccepted")]
        public string AQLCriticalAccepted { get; set; }

        [JsonProperty("AQLMajorId")]
        public int AQLMajorId { get; set; }

        [JsonProperty("AQLMajor")]
        public string AQLMajor { get; set; }

        [JsonProperty("AQLMajorAccepted")]
        public string AQLMajorAccepted { get; set; }

        [JsonProperty("AQLMinorId")]
        public int AQLMinorId { get; set; }

        [JsonProperty("AQLMinor")]
        public string AQLMinor { get; set; }

        [JsonProperty("AQLMinorAccepted")]
        public string AQLMinorAccepted { get; set; }

        /// <summary>
        /// Non-nullable here but int? in InspOrderItem. An absent key therefore yields 0, which
        /// cannot be told apart from a real zero.
        /// </summary>
        [JsonProperty("SampleSize")]
        public int SampleSize { get; set; }

        [JsonProperty("AQLResult")]
        public string AQLResult { get; set; }

        /// <summary>
        /// Unlike the plain byte flags, these three are nullable. Null, 0 and any other byte value
        /// are distinct states that callers must each handle.
        /// </summary>
        [JsonProperty("IsCustomAQL")]
        public byte? IsCustomAQL { get; set; }

        [JsonProperty("isPerformCartonDropTest")]
        public byte? IsPerformCartonDropTest { get; set; }

        [JsonProperty("isPerformTestsOnly")]
        public byte? IsPerformTestsOnly { get; set; }

        /// <summary>
        /// A non-nullable byte, like NotAllowedChangeDate, so an absent key reads as 0.
        /// </summary>
        [JsonProperty("allowToModifyChecklist")]
        public byte AllowToModifyChecklist { get; set; }

        [JsonProperty("specialRequirements")]
        public string SpecialRequirements { get; set; }

        [JsonProperty("savingReferenceSampleTypeId")]
        public int SavingReferenceSampleTypeId { get; set; }

        [JsonProperty("savingReferenceSampleName")]
        public string SavingReferenceSampleName { get; set; }

        [JsonProperty("savingReferenceSampleComments")]
        public string SavingReferenceSampleComments { get; set; }

        [JsonProperty("otherInfo")]
        public string OtherInfo { get; set; }

        /// <summary>
        /// FactoryId is a nullable Guid, while the other factory ids are ints. A null id can sit
        /// beside filled name and address strings, since nothing here links them.
        /// </summary>
        [JsonProperty("factoryId")]
        public Guid? FactoryId { get; set; }


        [JsonProperty("factoryName")]
        public string FactoryName { get; set; }


        /// <summary>
        /// Each _En member is a separate string from its unsuffixed twin. Both are filled
        /// independently, and this class never falls back from one to the other.
        /// </summary>
        [JsonProperty("factoryName_En")]
        public string FactoryName_En { get; set; }


        [JsonProperty("factoryCountryId")]
        public int FactoryCountryId { get; set; }


        [JsonProperty("factoryCountry")]
        public string FactoryCountry { get; set; }


        [JsonProperty("factoryLocationId")]
        public int FactoryLocationId { get; set; }


        /// <summary>
        /// FactoryLocationFullId is text held beside the int FactoryLocationId, and the class does
        /// not relate the two.
        /// </summary>
        [JsonProperty("factoryLocationFullId")]
        public string FactoryLocationFullId { get; set; }


        [JsonProperty("factoryLocation")]
        public string FactoryLocation { get; set; }


        [JsonProperty("factoryAddress")]
        public string FactoryAddress { get; set; }


        [JsonProperty("factoryAddress_En")]
        public string FactoryAddress_En { get; set; }

        [JsonProperty("factoryContactName")]
        public string FactoryContactName { get; set; }

        [JsonProperty("factoryEmail")]
        public string FactoryEmail { get; set; }
        [JsonProperty("factoryTel")]
        public string FactoryTel { get; set; }
        [JsonProperty("factoryFax")]
        public string FactoryFax { get; set; }
        [JsonProperty("factoryMobile")]
        public string FactoryMobile { get; set; }

        /// <summary>
        /// The second contact set mirrors the first, except that it has no fax field.
        /// </summary>
        [JsonProperty("factoryContactName2")]
        public string FactoryContactName2 { get; set; }

        [JsonProperty("factoryEmail2")]
        public string FactoryEmail2 { get; set; }
        [JsonProperty("factoryTel2")]
        public string FactoryTel2 { get; set; }
        [JsonProperty("factoryMobile2")]
        public string FactoryMobile2 { get; set; }



        /// <summary>
        /// A nullable int, unlike the non-nullable ProductCateId above, so a factory with no
        /// category reads as null rather than 0.
        /// </summary>
        [JsonProperty("factoryProductCateId")]
        public int? FactoryProductCateId { get; set; }


        [JsonProperty("factoryProductCateName")]
        public string FactoryProductCateName { get; set; }


        /// <summary>
        /// Kept as a string, so worker counts are not validated and cannot be used in arithmetic
        /// without parsing.
        /// </summary>
        [JsonProperty("factoryNumberOfWorkers")]
        public string FactoryNumberOfWorkers { get; set; }


        /// <summary>
        /// Three status values come from separate keys: MisTaskStatus (byte), RunningStatus (short)
        /// and MisRunningStatus (int, further below). RunningStatusName is its own string. The
        /// class keeps none of these in step.
        /// </summary>
        [JsonProperty("misTaskStatus")]
        public byte MisTaskStatus { get; set; }
        [JsonProperty("runningStatus")]
        public short RunningStatus { get; set; }
        [JsonProperty("runningStatusName")]
        public string RunningStatusName { get; set; }
        /// <summary>
        /// Both minimum quantities and NotMetMinQty are strings, so none of them is compared with
        /// OrderQty here.
        /// </summary>
        [JsonProperty("minimumQtyProducted")]
        public string MinimumQtyProducted { get; set; }
        [JsonProperty("minimumQtyPacked")]
        public string MinimumQtyPacked { get; set; }
        [JsonProperty("submitTime")]
        public DateTime? SubmitTime { get; set; }
        [JsonProperty("syncTime")]
        public DateTime? SyncTime { get; set; }
        [JsonProperty("paymentStatus")]
        public int? PaymentStatus { get; set; }
        [JsonProperty("paymentId")]
        public Guid? PaymentId { get; set; }
        [JsonProperty("paymentDate")]
        public DateTime? PaymentDate { get; set; }
        [JsonProperty("paymentComments")]
        public string PaymentComments { get; set; }
        /// <summary>
        /// A byte, so at most 255 invoices can be counted. It is nullable, while InvoiceAmount is
        /// not.
        /// </summary>
        [JsonProperty("invoiceCount")]
        public byte? InvoiceCount { get; set; }

        /// <summary>
        /// All money fields are decimal. InvoiceAmount, InspectionAmount, OtherCharges, Subtotal,
        /// Discount, PaymentAmount and SampleCollectionRate read as 0 when absent. ManDay,
        /// ManDayRate, SampleCollectionQty and ClaimAmount stay null instead.
        /// </summary>
        [JsonProperty("invoiceAmount")]
        public decimal InvoiceAmount { get; set; }

        [JsonProperty("manDay")]
        public decimal? ManDay { get; set; }
        [JsonProperty("manDayRate")]
        public decimal? ManDayRate { get; set; }

        [JsonProperty("inspectionAmount")]
        public decimal InspectionAmount { get; set; }

        [JsonProperty("otherCharges")]
        public decimal OtherCharges { get; set; }

        /// <summary>
        /// Subtotal, Discount and PaymentAmount are independent properties. Nothing here adds
        /// InspectionAmount and OtherCharges or subtracts Discount, so any total is only as
        /// consistent as the data that filled it.
        /// </summary>
        [JsonProperty("subtotal")]
        public decimal Subtotal { get; set; }

        [JsonProperty("discount")]
        public decimal Discount { get; set; }

        [JsonProperty("paymentAmount")]
        public decimal PaymentAmount { get; set; }

        [JsonProperty("sampleCollectionQty")]
        public decimal? SampleCollectionQty { get; set; }

        [JsonProperty("sampleCollectionRate")]
        public decimal SampleCollectionRate { get; set; }

        [JsonProperty("conclusion")]
        public string Conclusion { get; set; }

        [JsonProperty("clientConclusion")]
        public string ClientConclusion { get; set; }

        /// <summary>
        /// IsClaim and ClaimAmount are not linked: a claim amount can be present while IsClaim is
        /// 0, and the reverse.
        /// </summary>
        [JsonProperty("isClaim")]
        public byte IsClaim { get; set; }

        [JsonProperty("claimAmount")]
        public decimal? ClaimAmount { get; set; }

        /// <summary>
        /// Each of these status bytes is set from its own key. The class allows any combination,
        /// for example IsCanceled and IsCompleted both being non-zero.
        /// </summary>
        [JsonProperty("isArchived")]
        public byte IsArchived { get; set; }

        [JsonProperty("isDeleted")]
        public byte IsDeleted { get; set; }

        [JsonProperty("isValid")]
        public byte IsValid { get; set; }

        [JsonProperty("isCanceled")]
        public byte IsCanceled { get; set; }

        /// <summary>
        /// Nullable, and neither set nor cleared by IsCanceled, so a canceled record may still have
        /// null here.
        /// </summary>
        [JsonProperty("canceledDate")]
        public DateTime? CanceledDate { get; set; }

        [JsonProperty("isCompleted")]
        public byte IsCompleted { get; set; }

        [JsonProperty("isOldData")]
        public byte IsOldData { get; set; }
        [JsonProperty("notMetMinQty")]
        public string NotMetMinQty { get; set; }
        /// <summary>
        /// A non-nullable Guid, so an absent key gives Guid.Empty rather than null.
        /// </summary>
        [JsonProperty("companyId")]
        public Guid CompanyId { get; set; }
        [JsonProperty("fromSite")]
        public byte FromSite { get; set; }
        /// <summary>
        /// The submit and sync counters are nullable shorts, capped at 32767. Nothing here
        /// increments them.
        /// </summary>
        [JsonProperty("submitTimes")]
        public short? SubmitTimes { get; set; }
        [JsonProperty("syncToMisTimes")]
        public short? SyncToMisTimes { get; set; }
        [JsonProperty("misStartDate")]
        public DateTime? MisStartDate { get; set; }
        [JsonProperty("misEndDate")]
        public DateTime? MisEndDate { get; set; }
        /// <summary>
        /// PaymentAmountValid is a string, separate from the decimal PaymentAmount, and the class
        /// never compares the two.
        /// </summary>
        [JsonProperty("paymentAmountValid")]
        public string PaymentAmountValid { get; set; }
        /// <summary>
        /// DestinationCountryId is a string, whereas FactoryCountryId above is an int.
        /// </summary>
        [JsonProperty("destinationCountryId")]
        public string DestinationCountryId { get; set; }
        [JsonProperty("destinationCountryName")]
        public string DestinationCountryName { get; set; }
        [JsonProperty("destinationCountryName_En")]
        public string DestinationCountryName_En { get; set; }
        [JsonProperty("misRunningStatus")]
        public int MisRunningStatus { get; set; }
        [JsonProperty("cseId")]
        public int CseId { get; set; }
        /// <summary>
        /// ExtraCharge is non-nullable and separate from OtherCharges. Neither one feeds Subtotal
        /// in this class.
        /// </summary>
        [JsonProperty("extraCharge")]
        public decimal ExtraCharge { get; set; }
        [JsonProperty("extraChargeComments")]
        public string ExtraChargeComments { get; set; }

        [JsonProperty("supplierId")]
        public Guid? SupplierId { get; set; }
        [JsonProperty("supplierName")]
        public string SupplierName { get; set; }
        [JsonProperty("supplierInfo")]
        public string SupplierInfo { get; set; }
        /// <summary>
        /// Inspector ids and names arrive as single strings, not collections, and the class does
        /// not split them.
        /// </summary>
        [JsonProperty("allInspectorId")]
        public string AllInspectorId { get; set; }
        [JsonProperty("allInspectorName")]
        public string AllInspectorName { get; set; }

        [JsonProperty("isOnlinePayment")]
        public byte IsOnlinePayment { get; set; }

        /// <summary>
        /// The key is "created" while the property is CreatedAt. As a non-nullable DateTime, it
        /// reads as DateTime.MinValue when the key is missing.
        /// </summary>
        [JsonProperty("created")]
        public DateTime CreatedAt { get; set; }

        [JsonProperty("createdId")]
        public int CreatedUserId { get; set; }
        [JsonProperty("createdName")]
        public string CreatedUserName { get; set; }
        /// <summary>
        /// Bound to the key "udpated" exactly as spelled here, so changing that spelling changes
        /// which incoming field fills UpdatedAt. The updated stamp, id and name are nullable or
        /// strings, so a record that was never updated can leave all three empty.
        /// </summary>
        [JsonProperty("udpated")]
        public DateTime? UpdatedAt { get; set; }
        [JsonProperty("updatedId")]
        public int? UpdatedUserId { get; set; }
        [JsonProperty("updatedName")]
        public string UpdatedUserName { get; set; }
    }
}
