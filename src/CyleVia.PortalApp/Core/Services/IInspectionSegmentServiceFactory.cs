/*
 * Builds one segment service from the given configuration.
 */
namespace CyleVia.PortalApp.Core.Services
{
    public interface IInspectionSegmentServiceFactory
    {
        IInspectionSegmentService GetInspectionSegmentService(InspectionSegmentServiceConfig config);
    }
}
