/*
 * Turns an InspectionSegmentServiceConfig into a concrete section service, chosen by the Type
 * string of the config's segment. The factory keeps only the injected service provider, and on
 * every call it resolves each section's navigation service and provider from it, so nothing is
 * cached between calls. The section constructor only sets up commands and copies flags from the
 * config. Loading the section's details happens later through Init, which the CreateAsync command
 * runs.
 */
using System;
using System.Net.Http;

using Microsoft.Extensions.DependencyInjection;
using CyleVia.PortalApp.Services.Navigation;

namespace CyleVia.PortalApp.Core.Services
{
    /// <summary>
    /// Every case passes the same three arguments in the same order, so any new section class added
    /// here needs a constructor that takes the navigation service, the service provider and the
    /// config.
    /// </summary>
    public class InspectionSegmentServiceFactory : IInspectionSegmentServiceFactory
    {
        /// <summary>
        /// This is the only state the factory keeps; it is readonly, so it is set once and then
        /// read on each call.
        /// </summary>
        readonly IServiceProvider iocResolver;
        /// <summary>
        /// The provider is stored as given, and a null one is not caught here; it fails only at the
        /// first GetService call.
        /// </summary>
        public InspectionSegmentServiceFactory(IServiceProvider iocResolver)
        {
            this.iocResolver = iocResolver;
        }

        /// <summary>
        /// Maps the segment's Type string to a concrete section; the match is exact and
        /// case-sensitive.
        /// </summary>
        public IInspectionSegmentService GetInspectionSegmentService(InspectionSegmentServiceConfig config)
        {
            // A null config or InspectionSegment throws here before any section is built.
            switch (config.InspectionSegment.Type)
            {
                case "GeneralInfoSegment":
                    // Each section gets the navigation service and the service provider resolved
                    // from this provider; GetService returns null for unregistered services rather
                    // than throwing.
                    return new GeneralInfoSegmentService(iocResolver.GetService<INavigationService>(), iocResolver.GetService<IServiceProvider>(), config);
                // Each call returns a new instance, so two calls with the same config give two
                // independent sections. Each has its own cancellation source and its own
                // property-changed handler, which the caller releases by calling Dispose.
                case "GeneralInfoForGuestSegment":
                    return new GeneralInfoForGuestSegmentService(iocResolver.GetService<INavigationService>(), iocResolver.GetService<IServiceProvider>(), config);
                case "VendorInfoSegment":
                    return new VendorInfoSegmentService(iocResolver.GetService<INavigationService>(), iocResolver.GetService<IServiceProvider>(), config);
                case "ProductDetailSegment":
                    return new ProductDetailSegmentService(iocResolver.GetService<INavigationService>(), iocResolver.GetService<IServiceProvider>(), config);
                case "ProductAndAuditReqSegment":
                    return new ProductAndAuditReqSegmentService(iocResolver.GetService<INavigationService>(), iocResolver.GetService<IServiceProvider>(), config);
                case "FieldsToBeAuditedSegment":
                    return new FieldsToBeAuditedSegmentService(iocResolver.GetService<INavigationService>(), iocResolver.GetService<IServiceProvider>(), config);
                case "SampleCollectionSegment":
                    return new SampleCollectionSegmentService(iocResolver.GetService<INavigationService>(), iocResolver.GetService<IServiceProvider>(), config);
                case "OptionalSegment":
                    return new OptionalSegmentService(iocResolver.GetService<INavigationService>(), iocResolver.GetService<IServiceProvider>(), config);
                case "CheckoutSegment":
                    return new CheckoutSegmentService(iocResolver.GetService<INavigationService>(), iocResolver.GetService<IServiceProvider>(), config);
                case "DetailReportSegment":
                    return new DetailReportSegmentService(iocResolver.GetService<INavigationService>(), iocResolver.GetService<IServiceProvider>(), config);
                case "ProcessingLogSegment":
                    return new ProcessingLogSegmentService(iocResolver.GetService<INavigationService>(), iocResolver.GetService<IServiceProvider>(), config);
                case "RemarkSegment":
                    return new RemarkSegmentService(iocResolver.GetService<INavigationService>(), iocResolver.GetService<IServiceProvider>(), config);
                case "SpecificInstructionSegment":
                    return new SpecificInstructionSegmentService(iocResolver.GetService<INavigationService>(), iocResolver.GetService<IServiceProvider>(), config);
                // Unknown or null Type yields null, so callers must check before using the result.
                default:
                    return null;
            }
        }
    }
}
