/*
 * Watches the sign-in web view for navigation to the configured login callback URL. It takes the
 * code from that URL's query and trades it for a token through the identity service. On success
 * the token is stored and the modal page is closed; otherwise the error is shown through the view
 * model.
 */
using System.Web;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.ViewModels;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views;

/// <summary>
/// Shown modally by PerformLogin. The web sign-in ends on AppSetting.Auth.LoginCallback: its code
/// is exchanged for a token, which is stored as SignInAsync stores it, and the page closes.
/// </summary>
public partial class SignInPage : ContentPageBase<SignInViewModel>
{
    private readonly AppSetting _appSetting;
    private readonly IIdentityService _identityService;
    private readonly ISettingService _settingService;

    public SignInPage(SignInViewModel viewModel, AppSetting appSetting, IIdentityService identityService, ISettingService settingService) : base(viewModel)
    {
        _appSetting = appSetting;
        _identityService = identityService;
        _settingService = settingService;
        InitializeComponent();
    }

    private async void WebView_Navigating(object sender, WebNavigatingEventArgs e)
    {
        var callback = _appSetting.Auth?.LoginCallback;
        // Any other URL, or a missing callback setting, lets navigation go on; the prefix match
        // ignores case, so the callback with any query string attached counts.
        if (string.IsNullOrEmpty(callback) || e.Url == null || !e.Url.StartsWith(callback, StringComparison.OrdinalIgnoreCase))
        {
            return;
        }

        // Cancelling keeps the web view from loading the callback URL itself.
        e.Cancel = true;
        var code = HttpUtility.ParseQueryString(new Uri(e.Url).Query)["code"];
        // A query without a code skips the token call, so the result stays null and the failure
        // branch below runs.
        var tokenResult = string.IsNullOrEmpty(code) ? null : await _identityService.GetTokenAsync(code, null);
        if (tokenResult?.Ok == true)
        {
            _settingService.SetToken(tokenResult.Token);
            await ViewModel.NavigationService.PopModalAsync();
            return;
        }

        ViewModel.IsLogin = false;
        ViewModel.IsResultValid = false;
        // The message prefers the error description, then the error code, then a fixed text, which
        // is what a missing code or a null result shows.
        ViewModel.LoginResult = tokenResult?.ErrorDescription ?? tokenResult?.Error ?? "Log in failed.";
    }
}
