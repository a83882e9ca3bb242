/*
 * Holds a single integer try count, mapped from the JSON key tryCount.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Users;

public class UserRetrievePassOutput
{
    [JsonProperty("tryCount")]
    public int TryCount { get; set; }
}
