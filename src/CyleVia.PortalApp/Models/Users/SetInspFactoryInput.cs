/*
 * Factory save request: a nullable FactoryId, two names, CountryId, address parts and website,
 * plus the factory's contacts as SetContactInput items.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Users;

public class SetInspFactoryInput
{
    [JsonProperty("factoryId")]
    public Guid? FactoryId { get; set; }

    [JsonProperty("factoryName")]
    public string FactoryName { get; set; }

    [JsonProperty("factoryNameEn")]
    public string FactoryNameEn { get; set; }

    [JsonProperty("countryId")]
    public int CountryId { get; set; }

    [JsonProperty("address")]
    public string Address { get; set; }

    [JsonProperty("city")]
    public string City { get; set; }

    [JsonProperty("province")]
    public string Province { get; set; }

    [JsonProperty("website")]
    public string Website { get; set; }

    /// <summary>
    /// Starts as an empty list, so callers can add contacts without creating it, and an unset list
    /// serializes as [] rather than null.
    /// </summary>
    [JsonProperty("contacts")]
    public List<SetContactInput> Contacts { get; set; } = new();
}
