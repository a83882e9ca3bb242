/*
 * Holds a company's GUID identifier and name, mapped by Newtonsoft.Json to camelCase keys.
 */
using Newtonsoft.Json;
using System;

namespace CyleVia.PortalApp.Models.Users;

public class Company
{
    [JsonProperty("companyId")]
    public Guid CompanyId { get; set; }

    [JsonProperty("companyName")]
    public string CompanyName { get; set; }
}
