/*
 * JSON model of the booking user: a numeric id and a display name.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections;

public class InspBookingBy
{
    [JsonProperty("userID")]
    public int UserID { get; set; }

    [JsonProperty("userName")]
    public string UserName { get; set; }
}
