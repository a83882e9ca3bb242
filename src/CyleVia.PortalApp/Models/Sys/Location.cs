/*
 * Location record holding a numeric id and an English name, plus FullLocationID, which is text
 * unlike the numeric LocationID.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Sys;

public class Location
{
    [JsonProperty("locationID")]
    public int LocationID { get; set; }

    [JsonProperty("locationName_En")]
    public string LocationName_En { get; set; }

    [JsonProperty("fullLocationID")]
    public string FullLocationID { get; set; }
}
