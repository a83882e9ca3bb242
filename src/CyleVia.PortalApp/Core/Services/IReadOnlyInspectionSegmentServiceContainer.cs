/*
 * Container view holding an observable list of segment services and two flags, plus the three
 * states a segment can take.
 */
using System.Collections.ObjectModel;

namespace CyleVia.PortalApp.Core.Services
{
    public interface IReadOnlyInspectionSegmentServiceContainer
    {
        ObservableCollection<IInspectionSegmentService> InspectionSegments { get; set; }
        bool IsSedex { get; set; }
        bool IsAudit { get; set; }
    }

    public enum InspectionSegmentState
    {
        Config,
        Edit,
        PreView
    }
}
