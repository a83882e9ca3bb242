/*
 * JSON model of one field to audit, mapped to camelCase keys. IsShow stays true when its key is
 * absent.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Inspections;

public class AuditFieldItem
{
    [JsonProperty("description")]
    public string Description { get; set; }

    [JsonProperty("weight")]
    public string Weight { get; set; }

    [JsonProperty("group")]
    public string Group { get; set; }

    [JsonProperty("isShow")]
    public bool IsShow { get; set; } = true;
}
