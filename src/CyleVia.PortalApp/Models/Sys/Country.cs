/*
 * Country record with its numeric id and two names, CountryName and the English CountryName_En,
 * each under its own key.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Sys;

public class Country
{
    [JsonProperty("countryID")]
    public int CountryID { get; set; }

    [JsonProperty("countryName")]
    public string CountryName { get; set; }

    [JsonProperty("countryName_En")]
    public string CountryName_En { get; set; }
}
