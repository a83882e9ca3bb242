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
        [ObservableProperty]
        private string _serviceTitle;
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
                List<PickerM> pickers = new List<PickerM>();
                // The current type picks the group offered. Any type in the first group lists that
                // group plus 1241, yet 1241 itself matches neither branch.
                if(serviceType == 1236 || serviceType == 1423 || serviceType == 1245 || serviceType == 1425)
                {
                    pickers.Add(new PickerM() { Id = 1236.ToString(), Value = InspectionHelper.GetServiceTypeName(1236) });
                    pickers.Add(new PickerM() { Id = 1423.ToString(), Value = InspectionHelper.GetServiceTypeName(1423)});
                    pickers.Add(new PickerM() { Id = 1245.ToString(), Value = InspectionHelper.GetServiceTypeName(1245) });
                    pickers.Add(new PickerM() { Id = 1425.ToString(), Value = InspectionHelper.GetServiceTypeName(1425) });
                    pickers.Add(new PickerM() { Id = 1241.ToString(), Value = InspectionHelper.GetServiceTypeName(1241) });
                    ServiceTitle = "Quality Control";
                }
                else if (serviceType == 1243 || serviceType == 1431)
                {
                    pickers.Add(new PickerM() { Id = 1243.ToString(), Value = InspectionHelper.GetServiceTypeName(1243) });
                    pickers.Add(new PickerM() { Id = 1431.ToString(), Value = InspectionHelper.GetServiceTypeName(1431) });
                    ServiceTitle = "Supplier Evaluation";
                }
                // Wrapped as a successful result so the base class treats it like a server
                // response.
                return new HttpResult<List<PickerM>>() { Data = pickers, Ok = true };
            });
        }
        public override Func<PickerM, PickerM> MapData()
        {
            Func<PickerM, PickerM> func = new Func<PickerM, PickerM>(item =>
            {
                return item;
            });
            return func;
        }
        public bool PopupLoading { get; set; }
    }
}
