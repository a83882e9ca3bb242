using CommunityToolkit.Mvvm.ComponentModel;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Services.Navigation;

namespace CyleVia.PortalApp.Core.Services
{
    /// <summary>
    /// Read-only remarks under the booking: whether the price is unconfirmed by category or by
    /// area, the factory country and the service name used in the cancellation note.
    /// </summary>
    public partial class RemarkSegmentService : InspectionSegmentService
    {
        private readonly INavigationService navigationService;
        private readonly IServiceProvider serviceProvider;

        public RemarkSegmentService(INavigationService navigationService, IServiceProvider serviceProvider, InspectionSegmentServiceConfig config) : base(config)
        {
            this.navigationService = navigationService;
            this.serviceProvider = serviceProvider;
        }

        protected override async Task LoadDetails()
        {
            await Task.Run(() =>
            {
                HasUnconfirmCate = InspectionHelper.IsPriceUnconfirmedByCate(Insp.PaymentAmountValid);
                HasUnconfirmArea = InspectionHelper.IsPriceUnconfirmedByArea(Insp.PaymentAmountValid);
                FactoryCountry = Insp.FactoryCountry;
                // A new booking has no ServiceTypeName yet, so the name comes from the id.
                var name = InspectionHelper.GetServiceTypeName(Insp.ServiceTypeId);
                ServiceName = string.IsNullOrWhiteSpace(name) ? Insp.ServiceTypeName : name;
            });
        }

        [ObservableProperty]
        private bool _hasUnconfirmCate;
        [ObservableProperty]
        private bool _hasUnconfirmArea;
        [ObservableProperty]
        private string _factoryCountry;
        [ObservableProperty]
        private string _serviceName;
    }
}
