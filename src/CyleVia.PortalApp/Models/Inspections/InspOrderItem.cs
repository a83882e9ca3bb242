/*
 * Describes one order line inside an inspection, tied to its parent by the InspectionId Guid and
 * placed among its siblings by SortIndex. Each line carries its own product category, order
 * number, quantity and unit, AQL settings and man-day figures. These mirror the same-named fields
 * on Inspection, but the AQL keys here begin with lowercase "aQL".
 */
using System;
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections
{
    public class InspOrderItem
    {
        [JsonProperty("itemId")]
        public int ItemId { get; set; }

        [JsonProperty("inspectionId")]
        public Guid InspectionId { get; set; }

        [JsonProperty("productCateId")]
        public int ProductCateId { get; set; }

        [JsonProperty("orderNo")]
        public string OrderNo { get; set; }
        [JsonProperty("itemName")]
        public string ItemName { get; set; }
        [JsonProperty("itemNo")]
        public string ItemNo { get; set; }
        [JsonProperty("qty")]
        public int Qty { get; set; }

        [JsonProperty("units")]
        public string Units { get; set; }

        [JsonProperty("unitOther")]
        public string UnitOther { get; set; }

        /// <summary>
        /// Nullable here, while Inspection.SampleSize is a plain int, so a line can leave its
        /// sample size unset and read as null rather than 0.
        /// </summary>
        [JsonProperty("sampleSize")]
        public int? SampleSize { get; set; }

        [JsonProperty("isCustomAQL")]
        public byte? IsCustomAQL { get; set; }

        /// <summary>
        /// Each AQL part (level, critical, major and minor) pairs an int id with string text. The
        /// Accepted values are strings and are never parsed in this class.
        /// </summary>
        [JsonProperty("aQLLevelId")]
        public int AQLLevelId { get; set; }

        [JsonProperty("aQLLevel")]
        public string AQLLevel { get; set; }

        [JsonProperty("aQLLevelName")]
        public string AQLLevelName { get; set; }

        [JsonProperty("aQLCriticalId")]
        public int AQLCriticalId { get; set; }

        [JsonProperty("aQLCritical")]
        public string AQLCritical { get; set; }

        [JsonProperty("aQLCriticalAccepted")]
        public string AQLCriticalAccepted { get; set; }

        [JsonProperty("aQLMajorId")]
        public int AQLMajorId { get; set; }

        [JsonProperty("aQLMajor")]
        public string AQLMajor { get; set; }

        [JsonProperty("aQLMajorAccepted")]
        public string AQLMajorAccepted { get; set; }

        [JsonProperty("aQLMinorId")]
        public int AQLMinorId { get; set; }

        [JsonProperty("aQLMinor")]
        public string AQLMinor { get; set; }

        [JsonProperty("aQLMinorAccepted")]
        public string AQLMinorAccepted { get; set; }

        [JsonProperty("manDayRate")]
        public decimal? ManDayRate { get; set; }

        [JsonProperty("manDay")]
        public decimal? ManDay { get; set; }

        /// <summary>
        /// SortIndex is only stored. Nothing in this class sorts by it or checks for duplicate
        /// values.
        /// </summary>
        [JsonProperty("sortIndex")]
        public int SortIndex { get; set; }
        /// <summary>
        /// Has no JsonProperty, so Newtonsoft uses the name "Quantity" as its key. It is a string
        /// separate from the int Qty, and nothing here keeps the two in step.
        /// </summary>
        public string Quantity { get; set; }
    }
}
