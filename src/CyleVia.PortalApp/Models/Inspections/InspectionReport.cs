/*
 * Describes one report file of an inspection, with its host, path, size, type, source type and
 * creator. Its DownloadUrl has no JsonProperty, so it is serialized under its own name.
 */
using System;
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections
{
    public class InspectionReport
    {
        [JsonProperty("attachID")]
        public Guid AttachID { get; set; }
        [JsonProperty("inspectionID")]
        public Guid InspectionID { get; set; }
        [JsonProperty("dataSourceType")]
        public string DataSourceType { get; set; }
        /// <summary>
        /// Nullable, unlike AttachID and InspectionID, so this link may be absent.
        /// </summary>
        [JsonProperty("relatedGuidID")]
        public Guid? RelatedGuidID { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("fileHost")]
        public string FileHost { get; set; }
        [JsonProperty("pathAndName")]
        public string PathAndName { get; set; }

        [JsonProperty("fileSize")]
        public int FileSize { get; set; }

        [JsonProperty("fileType")]
        public string FileType { get; set; }
        /// <summary>
        /// The key is "createdUserId" while the property is CreatedUserID; they differ only in
        /// casing.
        /// </summary>
        [JsonProperty("createdUserId")]
        public int CreatedUserID { get; set; }
        [JsonProperty("createdUserName")]
        public string CreatedUserName { get; set; }
        [JsonProperty("createdAt")]
        public DateTime CreatedAt { get; set; }

        public string DownloadUrl { get; set; }
    }
}
