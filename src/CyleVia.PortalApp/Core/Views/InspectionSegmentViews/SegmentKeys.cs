// Marker types whose names are the segment Type keys of InspectionSegmentServiceFactory; they are
// only read with nameof(...) when the booking pages list their segments.
namespace CyleVia.PortalApp.Core.Views.InspectionSegmentViews
{
    public sealed class ProcessingLogSegment { }
    public sealed class DetailReportSegment { }
    public sealed class ProductAndAuditReqSegment { }
    public sealed class ProductDetailSegment { }
    public sealed class FieldsToBeAuditedSegment { }
    public sealed class SpecificInstructionSegment { }
    public sealed class OptionalSegment { }
    public sealed class CheckoutSegment { }
    public sealed class RemarkSegment { }
}

namespace CyleVia.PortalApp.Core.Views.InspectionSegmentViews.GuestBooking
{
    public sealed class GeneralInfoForGuestSegment { }
}
