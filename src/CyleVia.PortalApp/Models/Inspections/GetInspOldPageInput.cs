/*
 * Request body for the old inspection page query: a keyword plus a single int service-type id.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections;

public class GetInspOldPageInput
{
    [JsonProperty("keyWord")]
    public string KeyWord { get; set; }

    [JsonProperty("serviceTypeId")]
    public int ServiceTypeId { get; set; }
}
