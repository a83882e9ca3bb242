/*
 * Popup view model that reuses the EditTextViewModel base for editing a text item and overrides
 * only Validate, which rejects content that is null, empty or whitespace.
 */
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.Sys;
using CyleVia.PortalApp.ViewModels.Base;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.ViewModels.Popup;

public class EditContactViewModel(INavigationService navigationService, ISysService iSysService, AppEnvironment.ISettingService settingService, IIdentityService identityService)
    : EditTextViewModel(navigationService, settingService, identityService)
{
    private readonly ISysService _iSysService = iSysService;

    public override async Task<bool> Validate()
    {
        // Whitespace-only content such as "  " also fails and returns false after the tip is
        // awaited; any non-blank text passes, since no format check is made.
        if (string.IsNullOrWhiteSpace(CurrentItem.Content))
        {
            await ShowHelper.Tips("Please input email");
            return false;
        }
        return true;
    }


}
