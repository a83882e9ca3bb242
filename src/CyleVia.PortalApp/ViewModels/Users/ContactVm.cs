/*
 * Backs a contact-support screen. On initialization it loads the assigned customer-service
 * contact's photo, name and email from the user service. A submit command sends the typed message
 * through the sys service after a Yes/No confirmation. A mail command opens the device composer
 * addressed to the contact. IsLodingCs marks the load as in progress, and IsSubmited turns true
 * after a successful submit. CloseAsync clears IsSubmited and the text together.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.ApplicationModel.Communication;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Media;
using CyleVia.PortalApp.Helper;
using CyleVia.PortalApp.Models.Users;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.Sys;
using CyleVia.PortalApp.Services.User;
using CyleVia.PortalApp.ViewModels.Models;
using static CyleVia.PortalApp.Helper.CommonHelper;

namespace CyleVia.PortalApp.ViewModels.Users
{
    public partial class ContactVm : ViewModelBase
    {
        private readonly ISettingService _settingService;
        private readonly IIdentityService _identityService;
        private readonly IAppEnvironmentService _appEnvironmentService;
        private readonly ISysService _iSysService;
        private readonly IUserService _iUserService;
        private readonly AppSetting _appSetting;

        /// <summary>
        /// LoadCs clears this before adding the contact photo, so one load leaves exactly one
        /// WelcomeImg.
        /// </summary>
        public ObservableCollection<WelcomeImg> ImgList { get; private set; } = new ObservableCollection<WelcomeImg>();

        /// <summary>
        /// Copied from AppSetting.Settings when the view model is constructed.
        /// </summary>
        private string FileAuthority = "";
        [ObservableProperty] private string csPhoto;

        [ObservableProperty] private string csName;

        [ObservableProperty] private string csEmail;

        [ObservableProperty] private string contentText;

        [ObservableProperty] private bool isSubmited;

        /// <summary>
        /// Set true at the start of LoadCs and set back to false on every return path there.
        /// </summary>
        [ObservableProperty]
        private bool isLodingCs;


        public ContactVm(
            IAppEnvironmentService appEnvironmentService,
            INavigationService navigationService,
            ISettingService settingService,
            IIdentityService identityService,
            ISysService iSysService,
            IUserService iUserService,
            AppSetting appSetting) :
        base(navigationService, settingService, identityService, true)
        {
            _appEnvironmentService = appEnvironmentService;
            _settingService = settingService;
            _identityService = identityService;
            _iSysService = iSysService;
            _iUserService = iUserService;
            _appSetting = appSetting;
            FileAuthority = _appSetting.Settings.FileAuthority;
        }

        public override async Task InitializeAsync()
        {
            await LoadCs();
        }


        [RelayCommand]
        private async Task ContactAsync()
        {
            // An empty or whitespace-only message is rejected before any confirmation dialog
            // appears.
            if (string.IsNullOrWhiteSpace(ContentText))
            {
                await AlertErrorAsync("Please input message!");
                return;
            }
            var result = await Shell.Current.DisplayAlert(
                "",
                "Are you sure to submit?",
                "Yes",
                "No"
                );
            if (result)
            {
                // Passes the token from the base class's CancellationTokenSource to the request.
                var contactResult = await _iSysService.SetContact(ContentText, CancellationTokenSource.Token);
                if (contactResult.Ok)
                {
                    // Clearing the text after success means the same message is not left ready to
                    // resend.
                    ContentText = "";
                    IsSubmited = true;
                    return;
                }
                else
                {
                    // A failure with ErrorLevel.None ends quietly. Other failures show Msg, or
                    // "Data is empty" when Msg is blank.
                    if (contactResult.ErrorLevel == ErrorLevel.None)
                    {
                        return;
                    }
                    else
                    {
                        if (string.IsNullOrWhiteSpace(contactResult.Msg))
                        {
                            await AlertErrorAsync("Data is empty");
                        }
                        else
                        {
                            await AlertErrorAsync(contactResult.Msg);
                        }
                    }
                }
            }
            else
            {
                return;
            }
        }

        [RelayCommand]
        private async Task CloseAsync()
        {
            // Returns the screen to its pre-submission state. The awaited Task.CompletedTask only
            // satisfies the async signature.
            ContentText = "";
            IsSubmited = false;
            await Task.CompletedTask;
        }

        private async Task LoadCs()
        {
            IsLodingCs = true;
            var getCsResult = await _iUserService.GetCs();
            if (!getCsResult.Ok)
            {
                // ErrorLevel.None means fail without an alert, but the loading flag is still
                // cleared.
                if (getCsResult.ErrorLevel == ErrorLevel.None)
                {
                    IsLodingCs = false;
                    return;
                }
                await AlertErrorAsync(getCsResult.Msg);
                IsLodingCs = false;
                return;
            }
            // A successful result with no Data is reported as "Data is empty".
            if (getCsResult == null || getCsResult.Data == null)
            {
                await AlertErrorAsync("Data is empty");
                IsLodingCs = false;
                return;
            }
            ImgList.Clear();
            // A null photo becomes "", so ImgList and CsPhoto both receive an empty string rather
            // than null.
            var csPhoto = getCsResult.Data.Photo ?? "";
            ImgList.Add(new WelcomeImg(csPhoto));
            CsEmail = getCsResult.Data.Email;
            CsName = getCsResult.Data.EnglishName;
            CsPhoto = csPhoto;
            IsLodingCs = false;
            return;
        }

        [RelayCommand]
        private async Task CsEmailAsync()
        {
            // Does nothing at all when the device cannot compose mail.
            if (Email.Default.IsComposeSupported)
            {
                string[] recipients = new[] { CsEmail };


                // Subject and body start empty, and the only recipient is CsEmail as loaded by
                // LoadCs.
                var message = new EmailMessage
                {
                    Subject = "",
                    Body = "",
                    BodyFormat = EmailBodyFormat.PlainText,
                    To = new List<string>(recipients)
                };
                await Email.Default.ComposeAsync(message);
            }

        }
    }
}
