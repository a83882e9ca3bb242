/*
 * Lets a signed-in user ask for their account to be deleted, with a written message. The command
 * rejects a blank message, asks for confirmation through a Shell alert, and then sends the message
 * to the user service. It sets a submitted flag only on success. Failures are shown as error
 * alerts, except results whose error level is None, which end silently. The base class receives
 * true as its last argument, while the sign-in view model passes false.
 */
using System.Threading.Tasks;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Storage;
using Sentry;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.OpenUrl;
using CyleVia.PortalApp.Services.RequestProvider;
using CyleVia.PortalApp.Services.User;
using System;
using Microsoft.Extensions.DependencyInjection;
using CyleVia.PortalApp.Helpers;

namespace CyleVia.PortalApp.ViewModels
{
    public partial class DeleteAccountVm : ViewModelBase
    {
        /// <summary>
        /// Message bound from the view; an empty or whitespace-only value stops the delete before
        /// any prompt or request.
        /// </summary>
        [ObservableProperty]
        private string _contentText;

        /// <summary>
        /// Becomes true only after the service reports success, and nothing in this class sets it
        /// back to false.
        /// </summary>
        [ObservableProperty]
        private bool _isSubmited;

        private readonly IRequestProvider _requestProvider;
        private readonly IOpenUrlService _openUrlService;
        private readonly IIdentityService _identityService;
        private readonly ISettingService _settingService;
        private readonly IUserService _iuserService;
        private readonly AppSetting _appSetting;

        public DeleteAccountVm(
          AppSetting appSetting,
          IRequestProvider requestProvider,
          IOpenUrlService openUrlService,
          IIdentityService identityService,
          IUserService iuserService,
          ISettingService settingService,
          INavigationService navigationService) : base(navigationService, settingService, identityService, true)
        {
            _appSetting = appSetting;
            _requestProvider = requestProvider;
            _openUrlService = openUrlService;
            _identityService = identityService;
            _iuserService = iuserService;
            _settingService = settingService;

        }

        /// <summary>
        /// The RelayCommand attribute generates DeleteAccountCommand from this method for the view
        /// to bind.
        /// </summary>
        [RelayCommand]
        async Task DeleteAccountAsync()
        {
            if (string.IsNullOrWhiteSpace(ContentText))
            {
                await AlertErrorAsync("Please input message!");
                return;
            }

            // DisplayAlert returns true only for "Yes", so "No" or a dismissed alert sends
            // nothing.
            bool clicked = await Shell.Current.DisplayAlert("", "Are you sure to delete your account?", "Yes", "No");
            if (clicked)
            {
                // The token comes from the base class's CancellationTokenSource.
                HttpResult<string> rtn = await _iuserService.DeleteAccount(this.ContentText, CancellationTokenSource.Token);
                if (rtn.Ok)
                {
                    IsSubmited = true;
                }
                else
                {
                    // A failed result marked ErrorLevel.None returns without any alert.
                    if (rtn.ErrorLevel == ErrorLevel.None)
                        return;

                    // A failure with no message still gets a generic alert, so the user is never
                    // left without feedback.
                    if (string.IsNullOrWhiteSpace(rtn.Msg))
                        await AlertErrorAsync("Data is empty");
                    else
                        await AlertErrorAsync(rtn.Msg);
                }
            }

        }

    }
}
