/*
 * Request and reply shapes for copying an inspection. The request sends a source id, a
 * re-inspection value, a comment and a service type under hyphenated keys, and the reply carries a
 * single id.
 */
using System;
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections
{
    public class InspectionCopy
    {
        [JsonProperty("id")]
        public Guid InspectionId { get; set; }

        [JsonProperty("re-isnp")]
        public int ReIsnp { get; set; }

        [JsonProperty("re-insp-comment")]
        public string ReInspComment { get; set; }

        [JsonProperty("service-type-id")]
        public int ServiceTypeId { get; set; }
    }

    public class InspectionCopyOutput
    {
        [JsonProperty("id")]
        public Guid InspectionId { get; set; }
    }

}
