/*
 * Factory search input: a keyword plus IsForOrder, which is sent as an int rather than a bool.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Users;

public class GetFactoryPageInput
{
    [JsonProperty("keyWord")]
    public string KeyWord { get; set; }

    [JsonProperty("isForOrder")]
    public int IsForOrder { get; set; }
}
