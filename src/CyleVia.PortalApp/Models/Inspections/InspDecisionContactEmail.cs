/*
 * Decision mail recipients: one to-address and a contact name, plus ContactMailDict, a
 * string-to-string map that stays null when its key is absent.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections;

public class InspDecisionContactEmail
{
    [JsonProperty("toEmail")]
    public string ToEmail { get; set; }

    [JsonProperty("contactName")]
    public string ContactName { get; set; }

    [JsonProperty("contactMailDict")]
    public Dictionary<string, string> ContactMailDict { get; set; }
}
