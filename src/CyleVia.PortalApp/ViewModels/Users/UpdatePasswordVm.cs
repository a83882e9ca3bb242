/*
 * Backs the change-password screen. The constructor sizes text fields from the display width.
 * InitializeAsync loads the signed-in account name through the user service and only then attaches
 * validation rules to the three password fields, so it has to run before saving. SaveAsync checks
 * those rules, then checks that the new and confirmed passwords match, and only after that sends
 * the change to the server, reports the outcome and navigates back one page on success.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using CommunityToolkit.Mvvm.Input;
using VControl.Controls.Validations;
using CommunityToolkit.Mvvm.ComponentModel;
using CyleVia.PortalApp.Models.Users;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.User;


namespace CyleVia.PortalApp.ViewModels.Users
{
    public partial class UpdatePasswordVm : ViewModelBase
    {
        private readonly ISettingService _settingService;
        private readonly IIdentityService _identityService;
        private readonly IAppEnvironmentService _appEnvironmentService;
        private readonly IUserService _iuserService;

        /// <summary>
        /// Set only by Validate; SaveAsync reads it right afterwards to decide whether to go on.
        /// </summary>
        [ObservableProperty]
        private bool _isValid;

        [ObservableProperty]
        private string _userName;

        [ObservableProperty]
        private ValidatableObject<string> _currentPassword = new ValidatableObject<string>();

        [ObservableProperty]
        private ValidatableObject<string> _newPassword = new ValidatableObject<string>();

        [ObservableProperty]
        private ValidatableObject<string> _confirmNewPassword = new ValidatableObject<string>();

        [ObservableProperty]
        private string _textWidth;

        public UpdatePasswordVm(
            IAppEnvironmentService appEnvironmentService,
            INavigationService navigationService,
            ISettingService settingService,
            IIdentityService identityService,
            IUserService iuserService) : base(navigationService, settingService, identityService, true)
        {
            _appEnvironmentService = appEnvironmentService;
            _settingService = settingService;
            _identityService = identityService;
            _iuserService = iuserService;

            // Dividing the pixel width by the display density gives device-independent units, and
            // 40 is then taken off: a 1080-pixel screen at density 3 gives 360 - 40, so TextWidth
            // becomes "320".
            double widthInPixels = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;
            TextWidth = (widthInPixels - 40).ToString();
        }

        public override async Task InitializeAsync()
        {
            // LoadUser reports its failures with an alert and returns, so AddValidations still
            // runs after a reported failed lookup.
            await LoadUser();
            AddValidations();
        }

        private async Task LoadUser()
        {
            var result = await _iuserService.GetUser();

            // True only for a non-null result with Ok false; a failure carrying ErrorLevel.None
            // ends quietly, and any other failure shows its message.
            if (result?.Ok == false)
            {
                if (result.ErrorLevel == ErrorLevel.None)
                {
                    return;
                }
                await AlertErrorAsync(result.Msg);
                return;
            }

            // Also reached when the result is null, or when Ok is true but no data came back.
            if (result == null || result.Data == null)
            {
                await AlertErrorAsync("Data is empty");
                return;
            }

            UserName = result.Data.Account;
        }


        [RelayCommand]
        private async Task SaveAsync()
        {
            // The && chain stops at the first failing field, so the later fields keep their
            // previous validation state until the earlier ones pass.
            Validate();
            if (!IsValid)
            {
                return;
            }

            // The match is checked only after each field has passed its own rules.
            if (NewPassword.Value != ConfirmNewPassword.Value)
            {
                await Shell.Current.DisplayAlert("", $"Confirmed password does not math.", "ok");
                return;
            }

            await IsBusyFor(async () =>
            {
                var result = await _iuserService.SetPassword(CurrentPassword.Value, NewPassword.Value, CancellationTokenSource.Token);

                if (result.Ok)
                {
                    await Shell.Current.DisplayAlert("", result.Msg, "ok");
                    // On success the server's message is shown first, and then ".." pops back to
                    // the previous Shell page.
                    await Shell.Current.GoToAsync("..");
                }
                else
                {
                    // Ok is already false inside this branch, so the outcome rests on ErrorLevel
                    // and Msg: None ends quietly, a non-blank message is shown as is, and
                    // otherwise a generic text is used.
                    if (!result.Ok && result.ErrorLevel == ErrorLevel.None)
                    {
                        return;
                    }
                    else if (!string.IsNullOrWhiteSpace(result.Msg))
                    {
                        await AlertErrorAsync(result.Msg);
                    }
                    else
                    {
                        await AlertErrorAsync("Save failed");
                    }
                }
            });
        }


        private void Validate()
        {
            IsValid =
                  CurrentPassword.Validate()
                && NewPassword.Validate()
                && ConfirmNewPassword.Validate();
        }

        private void AddValidations()
        {
            // Each of the three fields gets two rules, not null or empty and a minimum length of
            // six characters, and each rule has its own message.
            CurrentPassword.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "Current Password is invalid."
            });

            CurrentPassword.Validations.Add(new MinLenRule<string>(6) { ValidationMessage = "At least 6 characters." });


            NewPassword.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "New Password is invalid."
            });

            NewPassword.Validations.Add(new MinLenRule<string>(6) { ValidationMessage = "At least 6 characters." });

            ConfirmNewPassword.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = "Confirm New Password is invalid."
            });

            ConfirmNewPassword.Validations.Add(new MinLenRule<string>(6) { ValidationMessage = "At least 6 characters." });
        }
    }

}
