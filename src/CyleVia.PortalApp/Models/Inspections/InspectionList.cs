/*
 * One row of the inspection list and the item type that InspectionPaging pages over. It repeats a
 * subset of Inspection's fields, but its keys end in a capital "ID" ("inspectionID",
 * "serviceTypeID", "userID") and its property names follow that spelling. So InspectionID here and
 * InspectionId on Inspection hold the same kind of value under different names.
 */
using System;
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections
{
    public class InspectionList
    {
        [JsonProperty("inspectionID")]
        public Guid InspectionID { get; set; }

        [JsonProperty("inspectionNo")]
        public string InspectionNo { get; set; }

        [JsonProperty("runningStatus")]
        public short RunningStatus { get; set; }

        /// <summary>
        /// ProductPic and ProductPicUrl are both read from JSON, and the class does not build one
        /// from the other.
        /// </summary>
        [JsonProperty("productPic")]
        public string ProductPic { get; set; }

        [JsonProperty("productPicUrl")]
        public string ProductPicUrl { get; set; }

        [JsonProperty("productName")]
        public string ProductName { get; set; }

        [JsonProperty("serviceTypeID")]
        public int ServiceTypeID { get; set; }

        [JsonProperty("serviceTypeAbbr")]
        public string ServiceTypeAbbr { get; set; }

        [JsonProperty("conclusion")]
        public string Conclusion { get; set; }

        [JsonProperty("orderNo")]
        public string OrderNo { get; set; }

        [JsonProperty("clientReference")]
        public string ClientReference { get; set; }

        [JsonProperty("isOldData")]
        public byte IsOldData { get; set; }

        [JsonProperty("factoryName_En")]
        public string FactoryName_En { get; set; }

        [JsonProperty("inspectionDate")]
        public DateTime? InspectionDate { get; set; }

        [JsonProperty("misStartDate")]
        public DateTime? MisStartDate { get; set; }

        [JsonProperty("misEndDate")]
        public DateTime? MisEndDate { get; set; }

        [JsonProperty("clientConclusion")]
        public string ClientConclusion { get; set; }

        /// <summary>
        /// UserID and ParentUserID are non-nullable ints, so an absent key reads as 0.
        /// </summary>
        [JsonProperty("userID")]
        public int UserID { get; set; }

        [JsonProperty("parentUserID")]
        public int ParentUserID { get; set; }

        [JsonProperty("otherInfo")]
        public string OtherInfo { get; set; }

        /// <summary>
        /// The flag-style fields are bytes, as on Inspection, so an absent key reads as 0.
        /// </summary>
        [JsonProperty("fromSite")]
        public byte FromSite { get; set; }

        [JsonProperty("isCanceled")]
        public byte IsCanceled { get; set; }

        [JsonProperty("isCompleted")]
        public byte IsCompleted { get; set; }

        [JsonProperty("formType")]
        public byte FormType { get; set; }
    }
}
