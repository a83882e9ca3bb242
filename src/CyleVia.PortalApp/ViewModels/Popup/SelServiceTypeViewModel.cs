/*
 * Builds the list of service types to choose from locally from the current ServiceTypeId, rather
 * than fetching it from a server. The base list popup class calls GetListData and passes each item
 * through MapData, which returns it unchanged, so the picker shows the built PickerM objects
 * directly. ServiceTypeId is read each time the list loads, so it must be set first, and
 * ServiceTitle is set alongside as the heading for the chosen group.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.User;
using CyleVia.PortalApp.ViewModels.Base;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.Views.Popup;

namespace CyleVia.PortalApp.ViewModels.Popup
{
    public partial class SelServiceTypeViewModel : ListPopupViewModelBase<PickerM, PickerM>
    {
        private readonly IUserService _iUserService;
        private readonly INavigationService navigationService;
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// The CommunityToolkit source generator turns this field into a ServiceTitle property that
        /// raises change notifications, which is why the class is partial.
        /// </summary>
        [ObservableProperty]
        private string _serviceTitle;
        /// <summary>
        /// Generates ServiceTypeId with change notification, but changing it does not rebuild the
        /// list until GetListData runs again.
        /// </summary>
        [ObservableProperty]
        private int _serviceTypeId;
        public SelServiceTypeViewModel(IUserService iUserService, INavigationService navigationService, IServiceProvider serviceProvider, ISettingService settingService, IIdentityService identityService) : base(navigationService, settingService, identityService)
        {
            _iUserService = iUserService;
            this.navigationService = navigationService;
            this.serviceProvider = serviceProvider;
        }
        public override async Task<HttpResultBase> GetListData()
        {
            // The list is built locally, so no request is made. Task.Run keeps the work off the
            // caller's thread, but ServiceTitle is then set from a background thread.
            return await Task.Run(() =>
            {
                int serviceType = ServiceTypeId.GetIntValue();
                // A type in neither group yields an empty but successful list and leaves
                // ServiceTitle as it was.
                List<PickerM> pickers = new List<PickerM>();
                // The current type picks the group offered. Any type in the first group lists that
                // group plus 1241, yet 1241 itself matches neither branch.
                if(serviceType == (int)EnumServiceType.PSI || serviceType == (int)EnumServiceType.PM || serviceType == (int)EnumServiceType.DPI || serviceType == (int)EnumServiceType.FI)
                {
                    // Each Id is the enum value written as a string, and each Value is the display
                    // name from InspectionHelper.
                    pickers.Add(new PickerM() { Id = ((int)EnumServiceType.PSI).ToString(), Value = InspectionHelper.GetServiceTypeName((int)EnumServiceType.PSI) });
                    pickers.Add(new PickerM() { Id = ((int)EnumServiceType.PM).ToString(), Value = InspectionHelper.GetServiceTypeName((int)EnumServiceType.PM)});
                    pickers.Add(new PickerM() { Id = ((int)EnumServiceType.DPI).ToString(), Value = InspectionHelper.GetServiceTypeName((int)EnumServiceType.DPI) });
                    pickers.Add(new PickerM() { Id = ((int)EnumServiceType.FI).ToString(), Value = InspectionHelper.GetServiceTypeName((int)EnumServiceType.FI) });
                    pickers.Add(new PickerM() { Id = ((int)EnumServiceType.CLS).ToString(), Value = InspectionHelper.GetServiceTypeName((int)EnumServiceType.CLS) });
                    ServiceTitle = "Quality Control";
                }
                else if (serviceType == (int)EnumServiceType.FA || serviceType == (int)EnumServiceType.FAS)
                {
                    // Only the two supplier evaluation types are offered here, with no entries
                    // from the other group.
                    pickers.Add(new PickerM() { Id = ((int)EnumServiceType.FA).ToString(), Value = InspectionHelper.GetServiceTypeName((int)EnumServiceType.FA) });
                    pickers.Add(new PickerM() { Id = ((int)EnumServiceType.FAS).ToString(), Value = InspectionHelper.GetServiceTypeName((int)EnumServiceType.FAS) });
                    ServiceTitle = "Supplier Evaluation";
                }
                // Wrapped as a successful result so the base class treats it like a server
                // response.
                return new HttpResult<List<PickerM>>() { Data = pickers, Ok = true };
            });
        }
        public override Func<PickerM, PickerM> MapData()
        {
            return new Func<PickerM, PickerM>(item =>
            {
                // Items pass through as the same instances, since the local list already holds
                // PickerM.
                return item;
            });
        }
        /// <summary>
        /// Unlike the generated properties, this raises no change notification.
        /// </summary>
        public bool PopupLoading { get; set; }
    }
}
