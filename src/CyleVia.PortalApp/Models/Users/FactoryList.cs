/*
 * Factory entry that pairs a Guid id with the factory's English name.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Users;

public class FactoryList
{
    [JsonProperty("factoryID")]
    public Guid FactoryID { get; set; }

    [JsonProperty("factoryNameEn")]
    public string FactoryNameEn { get; set; }
}
