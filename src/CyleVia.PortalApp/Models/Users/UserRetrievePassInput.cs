/*
 * Holds an e-mail address and a verify code under lower-camel JSON keys.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Users;

public class UserRetrievePassInput
{
    [JsonProperty("email")]
    public string Email { get; set; }

    [JsonProperty("verifyCode")]
    public string VerifyCode { get; set; }
}
