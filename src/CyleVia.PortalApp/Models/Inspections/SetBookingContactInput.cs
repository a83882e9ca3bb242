/*
 * Carries one contact's email address and name for a booking.
 */
namespace CyleVia.PortalApp.Models.Inspections;

/// <summary>
/// 聯系人
/// </summary>
public class SetBookingContactInput
{
    public string Email { get; set; }

    public string Name { get; set; }
}
