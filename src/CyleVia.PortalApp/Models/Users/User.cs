/*
 * Describes a user account as it is exchanged in JSON. Newtonsoft maps each lower-camel key to its
 * property, and the nested Company object is read and written along with the user.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Users;

public class User
{
    [JsonProperty("userId")]
    public int UserId { get; set; }

    [JsonProperty("account")]
    public string Account { get; set; }

    [JsonProperty("contactName")]
    public string ContactName { get; set; }

    [JsonProperty("email")]
    public string Email { get; set; }

    [JsonProperty("secondaryEmail")]
    public string SecondaryEmail { get; set; }

    [JsonProperty("address")]
    public string Address { get; set; }

    [JsonProperty("country")]
    public string Country { get; set; }

    [JsonProperty("mobile")]
    public string Mobile { get; set; }

    [JsonProperty("tel")]
    public string Tel { get; set; }

    [JsonProperty("fax")]
    public string Fax { get; set; }

    [JsonProperty("website")]
    public string Website { get; set; }

    /// <summary>
    /// A byte, so it holds only 0 to 255; Newtonsoft fails when reading a larger JSON number into
    /// it.
    /// </summary>
    [JsonProperty("gender")]
    public byte Gender { get; set; }

    [JsonProperty("company")]
    public Company Company { get; set; }
}
