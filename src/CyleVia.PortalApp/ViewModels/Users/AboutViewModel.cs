/*
 * Backs an about screen: it builds a version string, toggles whether the version is shown, opens a
 * result popup through the navigation service, and passes link taps to a shared helper.
 * AddAboutAction stores the popup it opens in resultView, and CloseAllPopup hides that same
 * instance, so closing depends on AddAboutAction having run first.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CyleVia.PortalApp.Helper;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.User;
using CyleVia.PortalApp.Views.Popup;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace CyleVia.PortalApp.ViewModels.Users;

public partial class AboutViewModel : ViewModelBase, IPopupContainerViewModelBase
{
    private readonly IUserService _iUserService;
    private readonly INavigationService navigationService;
    private CommunityToolkit.Maui.Views.Popup editAboutView;
    private readonly IServiceProvider serviceProvider;
    private CommunityToolkit.Maui.Views.Popup resultView;

    #region properties
    [ObservableProperty]
    public bool _isShowVersion;

    [ObservableProperty]
    public string _applicationDisplayVersion;

    #endregion
    #region constructor

    public AboutViewModel(IUserService iUserService, INavigationService navigationService, IServiceProvider serviceProvider, ISettingService settingService, IIdentityService identityService)
        : base(navigationService, settingService, identityService, false)
    {
        this._iUserService = iUserService;
        this.navigationService = navigationService;
        this.serviceProvider = serviceProvider;
        // Only the build part follows the installed package; the number before it is fixed in this
        // string.
        this.ApplicationDisplayVersion = $"2.2.3 (Build {AppInfo.Current.BuildString})";

        // The command can run only while PopupLoading is false; the predicate is read whenever the
        // command queries CanExecute.
        AddAboutCommand = new Command<string>(AddAboutAction, (o) => !PopupLoading);
    }

    #endregion

    #region methods

    /// <summary>
    /// Each call creates a new ResultView and overwrites resultView, so CloseAllPopup hides only
    /// the most recent one.
    /// </summary>
    private async void AddAboutAction(string obj)
    {
        resultView = new ResultView();
        await navigationService.ShowPopupAsync(resultView);
    }

    public async Task CloseAllPopup()
    {
        // Hides the result popup that AddAboutAction opened.
        await navigationService.HidePopupAsync(this.resultView);
    }

    public Command<string> AddAboutCommand { get; set; }
    public bool PopupLoading { get; set; }
    #endregion
    #region Commands

    [RelayCommand]
    public void ToggleShowVersion()
    {
        // Each call flips the flag that the version display is bound to.
        IsShowVersion = !IsShowVersion;
    }

    [RelayCommand]
    private async Task GoUri(object obj)
    {
        await CommonHelper.GoUri(obj);
    }

    #endregion

}
