/*
 * Token pair read from the snake_case keys access_token and refresh_token, unlike the camelCase
 * keys of the other models.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Token;

public class UserToken
{
    [JsonProperty("access_token")]
    public string AccessToken { get; set; }

    [JsonProperty("refresh_token")]
    public string RefreshToken { get; set; }
}
