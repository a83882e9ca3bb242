using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Orders;

namespace CyleVia.PortalApp.ViewModels.Popup;

/// <summary>
/// The new-booking service chooser shown in a popup: the same catalogue and choice as the New tab.
/// </summary>
public class InspectionCollectionPopupVm : InspectionCollectionVm
{
    public InspectionCollectionPopupVm(IAppEnvironmentService appEnvironmentService, INavigationService navigationService, ISettingService settingService, IIdentityService identityService, IServiceProvider serviceProvider)
        : base(appEnvironmentService, navigationService, settingService, identityService, serviceProvider)
    {
    }
}
