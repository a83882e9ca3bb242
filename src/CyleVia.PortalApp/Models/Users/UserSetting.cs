/*
 * Holds a user's settings as the JSON gives them: a permission string, minimum-quantity text, AQL
 * choices and a destination country. Each AQL part (level, critical, major, minor) comes as an
 * integer id beside its string value.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Users;

public class UserSetting
{
    [JsonProperty("permission")]
    public string Permission { get; set; }

    [JsonProperty("minProductionQty")]
    public string MinProductionQty { get; set; }

    /// <summary>
    /// An int, not a bool, so it carries whatever number the JSON holds.
    /// </summary>
    [JsonProperty("isAqlCustom")]
    public int IsAqlCustom { get; set; }

    [JsonProperty("aqlLevelId")]
    public int AqlLevelId { get; set; }

    [JsonProperty("aqlLevel")]
    public string AqlLevel { get; set; }

    [JsonProperty("aqlLevelName")]
    public string AqlLevelName { get; set; }

    [JsonProperty("aqlCriticalId")]
    public int AqlCriticalId { get; set; }

    [JsonProperty("aqlCritical")]
    public string AqlCritical { get; set; }

    [JsonProperty("aqlMajorId")]
    public int AqlMajorId { get; set; }

    [JsonProperty("aqlMajor")]
    public string AqlMajor { get; set; }

    [JsonProperty("aqlMinorId")]
    public int AqlMinorId { get; set; }

    [JsonProperty("aqlMinor")]
    public string AqlMinor { get; set; }

    [JsonProperty("notMetMinQty")]
    public string NotMetMinQty { get; set; }

    [JsonProperty("destinationCountryId")]
    public string DestinationCountryId { get; set; }

    [JsonProperty("destinationCountryName_En")]
    public string DestinationCountryName_En { get; set; }
}
