/*
 * A text-only order line: Qty is a string, and no JsonProperty attributes name its keys.
 */
namespace CyleVia.PortalApp.Models.Inspections
{
    public class InspectionOrderItem
    {
        public string OrderNo { get; set; }
        public string ItemName { get; set; }
        public string ItemNo { get; set; }
        public string Qty { get; set; }
        public string Unit { get; set; }
    }
}
