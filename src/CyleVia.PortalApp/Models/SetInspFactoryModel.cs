/*
 * Holds a factory's id, names, country, address, size and website, together with a main contact
 * and a second contact. Every field is a nullable string that defaults to null, so the employee
 * count and all ids are text too.
 */
namespace CyleVia.PortalApp.Models {
    public class SetInspFactoryModel {

        public string? FactoryId { get; set; } = null;
        public string? FactoryName { get; set; } = null;
        public string? FactoryName_En { get; set; } = null;
        public string? FactoryCountryId { get; set; } = null;
        public string? FactoryAddress { get; set; } = null;
        public string? FactoryCity { get; set; } = null;
        public string? FactoryProvince { get; set; } = null;
        /// <summary>
        /// The employee number is kept as a string, so nothing here ensures it is numeric.
        /// </summary>
        public string? FactoryEmployeeNumber { get; set; } = null;
        public string? FactoryWebsite { get; set; } = null;
        public string? FactoryContactId { get; set; } = null;
        public string? FactoryContactName { get; set; } = null;
        public string? FactoryMobile { get; set; } = null;
        public string? FactoryTel { get; set; } = null;
        public string? FactoryEmail { get; set; } = null;
        /// <summary>
        /// The second contact has its own id, name, mobile, phone and email fields, matching the
        /// main contact's. HasFactoryOtherContact is a string, not a bool, so the text that marks a
        /// second contact as present is set by whatever code fills the model.
        /// </summary>
        public string? FactoryOtherContactId { get; set; } = null;
        public string? HasFactoryOtherContact { get; set; } = null;
        public string? FactoryOtherContactName { get; set; } = null;
        public string? FactoryOtherMobile { get; set; } = null;
        public string? FactoryOtherTel { get; set; } = null;
        public string? FactoryOtherEmail { get; set; } = null;

    }
}
