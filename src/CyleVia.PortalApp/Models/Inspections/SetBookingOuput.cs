/*
 * Returns a booking's order items, each pairing an integer item ID with a string original item ID.
 */
namespace CyleVia.PortalApp.Models.Inspections;

public class SetBookingOuput
{
    public List<SetBookingOuputOrderItem> OrderItemList { get; set; }
}

public class SetBookingOuputOrderItem
{
    /// <summary>
    /// itemId
    /// </summary>
    public int ItemID { get; set; }

    /// <summary>
    /// originalItemId
    /// </summary>
    public string OriginalItemID { get; set; }
}
