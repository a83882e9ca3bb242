/*
 * Binds a JSON object with camelCase keys to a dictionary entry through System.Text.Json
 * attributes, so the key names in the attributes, not the C# property names, decide what gets
 * filled. The class has no logic and no defaults, so any key missing from the JSON leaves its
 * property at the type's default: 0 for the ints and byte, null for the strings and nullable
 * fields.
 */
using System.Text.Json.Serialization;

namespace CyleVia.PortalApp.Models.Sys
{
    public class DictItem
    {
        [JsonPropertyName("dictID")]
        public int DictID { get; set; }
        [JsonPropertyName("dictTypeID")]
        public int DictTypeID { get; set; }
        [JsonPropertyName("parentID")]
        public int ParentID { get; set; }
        [JsonPropertyName("dictName")]
        public string DictName { get; set; }
        /// <summary>
        /// The underscore in keys such as dictName_En is part of the expected JSON name, so a key
        /// spelled dictNameEn would not bind here.
        /// </summary>
        [JsonPropertyName("dictName_En")]
        public string DictName_En { get; set; }
        [JsonPropertyName("dictValue")]
        public string DictValue { get; set; }
        [JsonPropertyName("dictValue_En")]
        public string DictValue_En { get; set; }
        [JsonPropertyName("abbr")]
        public string Abbr { get; set; }
        [JsonPropertyName("sortIndex")]
        public int SortIndex { get; set; }
        /// <summary>
        /// As a byte, this flag must arrive as a JSON number from 0 to 255; a JSON true or false
        /// makes System.Text.Json throw.
        /// </summary>
        [JsonPropertyName("isValid")]
        public byte IsValid { get; set; }
        [JsonPropertyName("comments")]
        public string Comments { get; set; }
        /// <summary>
        /// Only the update fields are nullable, so a JSON null for updatedUserID is accepted, while
        /// a null for createdUserID or createdAt makes deserialization throw.
        /// </summary>
        [JsonPropertyName("updatedUserID")]
        public int? UpdatedUserID { get; set; }
        [JsonPropertyName("updatedAt")]
        public DateTime? UpdatedAt { get; set; }
        [JsonPropertyName("createdUserID")]
        public int CreatedUserID { get; set; }
        [JsonPropertyName("createdAt")]
        public DateTime CreatedAt { get; set; }

    }
}
