/*
 * Filter input for the inspection page query, serialized with camelCase keys. Dates, service
 * types, conclusions and booking status all travel as strings, so the caller formats them;
 * SubUserID is the only number and defaults to 0.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections;

public class GetInspPageInput
{
    [JsonProperty("keyWord")]
    public string KeyWord { get; set; }

    [JsonProperty("startDate")]
    public string StartDate { get; set; }

    [JsonProperty("endDate")]
    public string EndDate { get; set; }

    /// <summary>
    /// This is a string here, whereas GetInspOldPageInput sends a single int id.
    /// </summary>
    [JsonProperty("serviceTypeIds")]
    public string ServiceTypeIds { get; set; }

    [JsonProperty("conclusions")]
    public string Conclusions { get; set; }

    [JsonProperty("clientConclusion")]
    public string ClientConclusion { get; set; }

    [JsonProperty("vendor")]
    public string Vendor { get; set; }

    [JsonProperty("subUserID")]
    public int SubUserID { get; set; }

    [JsonProperty("bookingStatus")]
    public string BookingStatus { get; set; }
}
