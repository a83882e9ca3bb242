/*
 * Request body that carries one email address under the key "email".
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Users;

public class SetContactEmailInput
{
    [JsonProperty("email")]
    public string Email { get; set; }
}
