/*
 * Carries one report's problem remarks with its title and service type abbreviation; ReportId is a
 * string here, while report and attachment ids elsewhere are Guids.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections
{
    public class InspRepProblemRemark
    {
        [JsonProperty("reportId")]
        public string ReportId { get; set; }
        [JsonProperty("title")]
        public string Title { get; set; }
        [JsonProperty("serviceTypeAbbr")]
        public string ServiceTypeAbbr { get; set; }
        [JsonProperty("problemRemarks")]
        public string ProblemRemarks { get; set; }
    }
}
