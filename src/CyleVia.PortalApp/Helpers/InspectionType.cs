namespace CyleVia.PortalApp.Helpers;

/// <summary>
/// Kind of a booking request, sent as SetBookingInput.BookingType.
/// </summary>
public enum InspectionType
{
    Booking = 1,
}
