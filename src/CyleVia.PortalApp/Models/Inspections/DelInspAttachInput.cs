/*
 * Plain data holder that pairs an inspection id and an attachment id with a numeric timestamp and
 * a sign string.
 */
namespace CyleVia.PortalApp.Models.Inspections
{
    public class DelInspAttachInput
    {
        public string InspectionId { get; set; }
        public string AttachId { get; set; }
        public long Timestamp { get; set; }
        public string Sign { get; set; }
    }
}
