/*
 * One factory contact as sent inside SetInspFactoryInput.Contacts. ContactId is nullable, so a
 * contact without an id is sent as null; IsPrimary is an int, not a bool.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Users;

public class SetContactInput
{
    [JsonProperty("contactId")]
    public Guid? ContactId { get; set; }

    [JsonProperty("contactName")]
    public string ContactName { get; set; }

    [JsonProperty("mobile")]
    public string Mobile { get; set; }

    [JsonProperty("tel")]
    public string Tel { get; set; }

    [JsonProperty("email")]
    public string Email { get; set; }

    [JsonProperty("isPrimary")]
    public int IsPrimary { get; set; }
}
