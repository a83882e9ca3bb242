/*
 * Holds an access key pair, security token, endpoint, bucket name, expiration and area, each bound
 * to a camelCase JSON key through System.Text.Json attributes.
 */
using System.Text.Json.Serialization;

namespace CyleVia.PortalApp.Models.Oss;

public class OssStsCredentals {

    [JsonPropertyName("accessKeyId")]
    public string? AccessKeyId { get; set; } = null;

    [JsonPropertyName("accessKeySecret")]
    public string? AccessKeySecret { get; set; } = null;

    [JsonPropertyName("securityToken")]
    public string? SecurityToken { get; set; } = null;

    [JsonPropertyName("endpoint")]
    public string? Endpoint { get; set; } = null;

    [JsonPropertyName("filesBucket")]
    public string? FilesBucket { get; set; } = null;

    /// <summary>
    /// A non-nullable double, so a missing "expiration" key leaves 0 rather than null.
    /// </summary>
    [JsonPropertyName("expiration")]
    public double Expiration { get; set; } = 0;

    [JsonPropertyName("area")]
    public string? Area { get; set; } = null;
}
