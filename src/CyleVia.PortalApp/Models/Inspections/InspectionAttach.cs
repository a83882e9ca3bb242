/*
 * Describes one file attached to an inspection, located by FileHost and PathAndName. It also
 * carries display-side members and a bound ICommand.
 */
using System;
using System.Windows.Input;
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections
{
    public class InspectionAttach
    {

        [JsonProperty("attachId")]
        public Guid AttachId { get; set; }
        [JsonProperty("inspectionId")]
        public Guid InspectionId { get; set; }



        [JsonProperty("attachTypeId")]
        public int AttachTypeId { get; set; }


        [JsonProperty("fileHost")]
        public string FileHost { get; set; }
        [JsonProperty("pathAndName")]
        public string PathAndName { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("fileSize")]
        public int FileSize { get; set; }
        [JsonProperty("fileType")]
        public string FileType { get; set; }
        /// <summary>
        /// DownloadUrl, AttachCommand, FileSizeText and CorlWidth have no JsonProperty, so
        /// Newtonsoft would use their property names as keys. FileSizeText is not derived from the
        /// int FileSize anywhere in this class.
        /// </summary>
        public string DownloadUrl { get; set; }

        [JsonProperty("createdAt")]
        public DateTime CreatedAt { get; set; }
        [JsonProperty("relatedGuidId")]
        public Guid? RelatedGuidId { get; set; }
        public ICommand AttachCommand { get; set; }
        public string FileSizeText { get; set; }

        public string CorlWidth { get; set; }
    }
}
