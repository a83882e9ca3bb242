/*
 * Binds a JSON factory record to a flat set of properties through System.Text.Json attributes,
 * alongside two nested parts: a list of Contact objects and a Sys.Location. Nullable annotations
 * differ between members, but they only steer compiler warnings. At runtime, any string whose key
 * is absent stays null, whether or not it is marked nullable.
 */
using System.Text.Json.Serialization;

namespace CyleVia.PortalApp.Models.Users
{
    public class Factory
    {

        /// <summary>
        /// A Guid must arrive as a GUID-formatted JSON string, and a missing key leaves it as
        /// Guid.Empty.
        /// </summary>
        [JsonPropertyName("factoryID")]
        public Guid FactoryID { get; set; }
        [JsonPropertyName("userID")]
        public int UserID { get; set; }
        [JsonPropertyName("factoryName")]
        public string FactoryName { get; set; }
        [JsonPropertyName("factoryName_En")]
        public string FactoryName_En { get; set; }
        [JsonPropertyName("factoryAbbr")]
        public string FactoryAbbr { get; set; } = null!;
        [JsonPropertyName("formerName")]
        public string FormerName { get; set; } = null!;
        [JsonPropertyName("countryID")]
        public int CountryID { get; set; }
        [JsonPropertyName("countryName")]
        public string CountryName { get; set; }
        [JsonPropertyName("locationID")]
        public int LocationID { get; set; }
        [JsonPropertyName("locationName")]
        public string LocationName { get; set; }
        [JsonPropertyName("address")]
        public string Address { get; set; }
        [JsonPropertyName("address_En")]
        public string? Address_En { get; set; }
        [JsonPropertyName("zipCode")]
        public string? ZipCode { get; set; }
        [JsonPropertyName("traffic")]
        public string? Traffic { get; set; }
        [JsonPropertyName("website")]
        public string? Website { get; set; }
        [JsonPropertyName("incomes")]
        public string? Incomes { get; set; }
        [JsonPropertyName("employeeNumber")]
        public string EmployeeNumber { get; set; } = null!;
        [JsonPropertyName("businessScope")]
        public string? BusinessScope { get; set; }
        [JsonPropertyName("workingHours")]
        public string? WorkingHours { get; set; }
        [JsonPropertyName("productCateID")]
        public int? ProductCateID { get; set; }
        [JsonPropertyName("comments")]
        public string? Comments { get; set; }
        /// <summary>
        /// The deletion, completion and source flags are bytes taking numbers 0 to 255, unlike
        /// CanEdit below, which needs a JSON true or false.
        /// </summary>
        [JsonPropertyName("isDeleted")]
        public byte IsDeleted { get; set; }
        [JsonPropertyName("deletedTime")]
        public DateTime? DeletedTime { get; set; }
        [JsonPropertyName("isCompleted")]
        public byte IsCompleted { get; set; }
        [JsonPropertyName("updatedAt")]
        public DateTime? UpdatedAt { get; set; }
        [JsonPropertyName("createdAt")]
        public DateTime CreatedAt { get; set; }
        [JsonPropertyName("companyID")]
        public Guid? CompanyID { get; set; }
        [JsonPropertyName("supplierID")]
        public Guid? SupplierID { get; set; }
        [JsonPropertyName("fromSite")]
        public byte FromSite { get; set; }
        [JsonPropertyName("englishName")]
        public string EnglishName { get; set; } = null!;
        [JsonPropertyName("tel")]
        public string? Tel { get; set; }
        [JsonPropertyName("mobile")]
        public string? Mobile { get; set; }
        [JsonPropertyName("fax")]
        public string? Fax { get; set; }
        [JsonPropertyName("email")]
        public string? Email { get; set; }
        /// <summary>
        /// These Other fields repeat the name, phone, fax and email group above as a second,
        /// separate set, all nullable.
        /// </summary>
        [JsonPropertyName("otherEnglishName")]
        public string? OtherEnglishName { get; set; }
        [JsonPropertyName("otherTel")]
        public string? OtherTel { get; set; }
        [JsonPropertyName("otherMobile")]
        public string? OtherMobile { get; set; }
        [JsonPropertyName("otherFax")]
        public string? OtherFax { get; set; }
        [JsonPropertyName("otherEmail")]
        public string? OtherEmail { get; set; }
        [JsonPropertyName("fullLocationID")]
        public string FullLocationID { get; set; }

        /// <summary>
        /// Both contact ids are plain strings here, even though FactoryID and CompanyID are typed
        /// as Guid.
        /// </summary>
        [JsonPropertyName("otherContactId")]
        public string OtherContactId { get; set; }

        [JsonPropertyName("contactId")]
        public string ContactId { get; set; }

        [JsonPropertyName("canEdit")]
        public bool CanEdit { get; set; }
        /// <summary>
        /// A missing contacts key leaves this null rather than an empty list, so callers that loop
        /// over it need a null check.
        /// </summary>
        [JsonPropertyName("contacts")]
        public List<Contact> Contacts { get; set; }
        /// <summary>
        /// Sys resolves to the sibling CyleVia.PortalApp.Models.Sys namespace. The object is bound
        /// independently of the flat LocationID and LocationName fields, and nothing here keeps the
        /// two in agreement.
        /// </summary>
        [JsonPropertyName("location")]
        public Sys.Location Location { get; set; }
    }
}
