/*
 * Registration request with contact and company details, country as an id and two names, a product
 * line with its other text, and the login account and password. It also carries how the user heard
 * of the service with its other text, an invitation code and FromType. Every field is a string
 * except CountryId, an int.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Models.Users;

public class SetRegisterInput
{
    [JsonProperty("contactName")]
    public string ContactName { get; set; }

    [JsonProperty("lastName")]
    public string LastName { get; set; }

    [JsonProperty("companyName")]
    public string CompanyName { get; set; }

    [JsonProperty("countryNameCn")]
    public string CountryNameCn { get; set; }

    [JsonProperty("email")]
    public string Email { get; set; }

    [JsonProperty("productLine")]
    public string ProductLine { get; set; }

    [JsonProperty("otherProductLine")]
    public string OtherProductLine { get; set; }

    [JsonProperty("account")]
    public string Account { get; set; }

    [JsonProperty("password")]
    public string Password { get; set; }

    [JsonProperty("countryId")]
    public int CountryId { get; set; }

    [JsonProperty("countryName")]
    public string CountryName { get; set; }

    [JsonProperty("tel")]
    public string Tel { get; set; }

    [JsonProperty("website")]
    public string Website { get; set; }

    /// <summary>
    /// JsonProperty fixes the key, so renaming this property still sends "konwUs"; the same holds
    /// for "exsitsCsName" and "otherKonwUs".
    /// </summary>
    [JsonProperty("konwUs")]
    public string KonwUs { get; set; }

    [JsonProperty("exsitsCsName")]
    public string ExsitsCsName { get; set; }

    [JsonProperty("otherKonwUs")]
    public string OtherKonwUs { get; set; }

    [JsonProperty("invitationCode")]
    public string InvitationCode { get; set; }

    [JsonProperty("fromType")]
    public string FromType { get; set; }
}
