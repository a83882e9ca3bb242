/*
 * Location page row that carries only the FullLocationID string.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Sys;

public class LocationPage
{
    [JsonProperty("fullLocationID")]
    public string FullLocationID { get; set; }
}
