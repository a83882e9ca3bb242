/*
 * Describes one attachment of an inspection: path and name, title, size, type and a related id.
 * All seven are non-nullable strings with no initializer, so each is null until assigned.
 */
namespace CyleVia.PortalApp.Models {
    public class SetInspAttachModel {
        public string InspectionId { get; set; }
        public string AttachTypeID { get; set; }
        public string PathAndName { get; set; }
        public string Title { get; set; }
        public string FileSize { get; set; }
        public string FileType { get; set; }
        public string RelatedGuidId { get; set; }
    }
}
