/*
 * Holds a staff member's English name, e-mail and photo string, each under a lower-camel JSON key.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Users;

public class VtrStaffByCs
{
    [JsonProperty("englishName")]
    public string EnglishName { get; set; }

    [JsonProperty("email")]
    public string Email { get; set; }

    [JsonProperty("photo")]
    public string Photo { get; set; }
}
