/*
 * Supplies the country picker. GetListData fetches the countries from the sys service, and MapData
 * turns each Country into a PickerM whose Id is the country id as a string and whose Value is the
 * English name.
 */
using CyleVia.PortalApp.Models.Sys;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.Sys;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.ViewModels.Popup;

/// <summary>
/// Picks a country from the valid countries, filtered by the typed keyword.
/// </summary>
public class SelCountryViewModel : ListPopupViewModelBase<PickerM, Country>
{
    private readonly ISysService _sysService;

    public SelCountryViewModel(ISysService sysService, INavigationService navigationService, ISettingService settingService, IIdentityService identityService)
        : base(navigationService, settingService, identityService)
    {
        _sysService = sysService;
    }

    public override async Task<HttpResultBase> GetListData()
    {
        return await _sysService.GetCountryList(1, "CountryName_En");
    }

    public override Func<Country, PickerM> MapData()
    {
        // PickerM.ToString returns Value, so a list without a template shows the English name,
        // while Id keeps the numeric id as text.
        return c => new PickerM { Id = c.CountryID.ToString(), Value = c.CountryName_En };
    }
}
