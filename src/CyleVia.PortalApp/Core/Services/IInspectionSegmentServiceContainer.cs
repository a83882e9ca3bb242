/*
 * Writable container of segment services, adding segment create and remove commands and a settable
 * state.
 */
using Microsoft.Maui.Controls;

namespace CyleVia.PortalApp.Core.Services
{
    public interface IInspectionSegmentServiceContainer : IReadOnlyInspectionSegmentServiceContainer
    {
        Command CreateSegment { get; set; }
        InspectionSegmentState InspectionSegmentState { get; set; }
        Command RemoveSegment { get; set; }
    }
}
