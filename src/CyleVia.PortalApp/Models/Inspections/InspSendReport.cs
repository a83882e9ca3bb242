/*
 * Holds an attachment name and an optional deletion time, read from and written to camelCase JSON
 * keys through Newtonsoft attributes.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections;

public class InspSendReport
{
    /// <summary>
    ///  AttachName
    /// </summary>       
    [JsonProperty("attachName")]
    public string AttachName { get; set; }

    /// <summary>
    ///  DeletedTime
    /// </summary>       
    [JsonProperty("deletedTime")]
    public DateTime? DeletedTime { get; set; }
}
