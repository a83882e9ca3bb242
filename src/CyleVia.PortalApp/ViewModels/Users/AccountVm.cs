/*
 * Backs an account screen by fetching the current user and exposing their contact name, plus a
 * short form of it, for binding. On initialization it raises a change notice for IsAuthenticated
 * and then loads the user. The sign-in and sign-out commands run the base class's PerformLogin and
 * PerformLogout inside IsBusyFor. Sign-out asks for confirmation first.
 */
using System.Runtime.CompilerServices;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics.Text;
using CyleVia.PortalApp.Helper;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.User;

namespace CyleVia.PortalApp.ViewModels.Users;

public partial class AccountVm : ViewModelBase
{
	[ObservableProperty]
	private string contactName;

    [ObservableProperty]
    private string contactNameBrief;

	public AccountVm(IAppEnvironmentService appEnvironmentService,
            INavigationService navigationService,
            ISettingService settingService,
            IIdentityService identityService,
            IUserService iUserService) :
		base(navigationService, settingService, identityService,false)
	{
        _appEnvironmentService = appEnvironmentService;
        _settingService = settingService;
        _identityService = identityService;
        _iUserService = iUserService;
    }
    private readonly ISettingService _settingService;
    private readonly IIdentityService _identityService;
    private readonly IAppEnvironmentService _appEnvironmentService;
    private readonly IUserService _iUserService;
    public override async Task InitializeAsync()
    {
        // This is raised before the user fetch, so bindings on IsAuthenticated refresh even when
        // LoadUser returns early.
        OnPropertyChanged(nameof(IsAuthenticated));
        await LoadUser();
    }

    private async Task LoadUser()
    {
        var getUserResult = await _iUserService.GetUser();
        // `?.Ok == false` is false for a null result, so a null result skips this branch and is
        // caught by the null check below. A failure with ErrorLevel.None returns silently without
        // an alert.
        if (getUserResult?.Ok == false)
        {
            if(getUserResult.ErrorLevel == ErrorLevel.None)
            {
                return;
            }
            await AlertErrorAsync(getUserResult.Msg);
            return;
        }

        if(getUserResult == null || getUserResult.Data == null)
        {
            await AlertErrorAsync("Data is empty");
            return;
        }
        ContactName = getUserResult.Data.ContactName;

        // Keeps at most the first two characters, for example "Alice" gives "Al". Math.Min stops a
        // one-character name such as "J" from overrunning, and a null or empty name gives "".
        ContactNameBrief = !string.IsNullOrEmpty(ContactName) ? ContactName.Substring(0, Math.Min(2, ContactName.Length)) : "";
    }

    [RelayCommand]
    private async Task GoSignOutAsync()
    {
        // Only a Yes answer continues to the logout.
        var result = await Shell.Current.DisplayAlert("", "Are you sure you want to logout?", "Yes", "No");
        if(!result) return;
        await IsBusyFor(async () =>
        {
            PerformLogout();
        });
    }

    [RelayCommand]
    private async Task GoSignInAsync()
    {
        // PerformLogin is passed straight to IsBusyFor as the work to run.
        await IsBusyFor(PerformLogin);
    }
}
