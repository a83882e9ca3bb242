/*
 * Carries one contact's identifiers, names, job titles, phone numbers, email and timestamps, each
 * bound by Newtonsoft.Json to an explicit JSON key.
 */
using Newtonsoft.Json;
using System;

namespace CyleVia.PortalApp.Models.Users;

public class Contact
{
    [JsonProperty("contactId")]
    public Guid ContactId { get; set; }

    [JsonProperty("userId")]
    public int UserId { get; set; }

    [JsonProperty("customerTypeId")]
    public int CustomerTypeId { get; set; }

    [JsonProperty("customerId")]
    public Guid CustomerId { get; set; }

    /// <summary>
    /// Stored as a byte rather than a bool, so it holds a numeric flag.
    /// </summary>
    [JsonProperty("isPrimary")]
    public byte IsPrimary { get; set; }

    /// <summary>
    /// Defaults to an empty string, so it is non-null when the JSON omits the key, but an explicit
    /// null still overwrites it.
    /// </summary>
    [JsonProperty("chineseName")]
    public string ChineseName { get; set; } = "";

    [JsonProperty("englishName")]
    public string EnglishName { get; set; }

    [JsonProperty("gender")]
    public byte Gender { get; set; }

    [JsonProperty("jobTitle")]
    public string JobTitle { get; set; }

    [JsonProperty("jobTitle_En")]
    public string JobTitle_En { get; set; }

    [JsonProperty("tel")]
    public string Tel { get; set; }

    [JsonProperty("mobile")]
    public string Mobile { get; set; }

    [JsonProperty("fax")]
    public string Fax { get; set; }

    [JsonProperty("email")]
    public string Email { get; set; }

    [JsonProperty("otherContactInfo")]
    public string OtherContactInfo { get; set; }

    [JsonProperty("comments")]
    public string Comments { get; set; }

    [JsonProperty("createdAt")]
    public DateTime CreatedAt { get; set; }

    /// <summary>
    /// Nullable, so a missing key or a null value gives null, whereas a missing CreatedAt leaves
    /// DateTime.MinValue.
    /// </summary>
    [JsonProperty("updatedAt")]
    public DateTime? UpdatedAt { get; set; }
}
