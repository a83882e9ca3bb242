/*
 * Profile update request with contact name, gender, primary and secondary email, mobile, company,
 * tel, fax and website. Gender is the only int field, so it defaults to 0.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Users;

public class SetUserInput
{
    [JsonProperty("contactName")]
    public string ContactName { get; set; }

    [JsonProperty("gender")]
    public int Gender { get; set; }

    [JsonProperty("email")]
    public string Email { get; set; }

    [JsonProperty("secondaryEmail")]
    public string SecondaryEmail { get; set; }

    [JsonProperty("mobile")]
    public string Mobile { get; set; }

    [JsonProperty("companyName")]
    public string CompanyName { get; set; }

    [JsonProperty("tel")]
    public string Tel { get; set; }

    [JsonProperty("fax")]
    public string Fax { get; set; }

    [JsonProperty("website")]
    public string Website { get; set; }
}
