/*
 * Pairs a contact's string id with an e-mail address, both keyed by JSON names.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Users;

public class UserContactList
{
    [JsonProperty("contactID")]
    public string ContactID { get; set; }

    [JsonProperty("email")]
    public string Email { get; set; }
}
