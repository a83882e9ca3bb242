namespace CyleVia.PortalApp.Models
{
    /// <summary>
    /// No JsonPropertyName attributes here, so property names reach the serializer as written.
    /// </summary>
    public class DelInspAttachModel
    {
        public string InspectionId { get; set; }
        public string AttachId { get; set; }
    }
}
