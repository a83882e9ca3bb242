/*
 * Runs a password-recovery screen: the user enters an email and a code read from an image, and
 * NextAsync sends both to the user service. InitializeAsync must run first, because it attaches
 * the rules that Validate checks and loads the first code image. Failed submissions show a message
 * and reload the image, unless the server's attempt count disables the next step through CanNext.
 * A separate command opens the device mail composer to contact support.
 */
using CommunityToolkit.Mvvm.Input;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.OpenUrl;
using VControl.Controls.Validations;
using CyleVia.PortalApp.Services.RequestProvider;
using CyleVia.PortalApp.Services.User;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using Microsoft.Maui.ApplicationModel.Communication;
using CyleVia.PortalApp.Models.Users;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Services;
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyleVia.PortalApp.ViewModels;

public partial class ForgotPasswordVm : ViewModelBase
{
    private readonly IRequestProvider _requestProvider;
    private readonly IOpenUrlService _openUrlService;
    private readonly IIdentityService _identityService;
    private readonly ISettingService _settingService;
    private readonly IUserService _iuserService;
    private readonly AppSetting _appSetting;

    #region Bindable properties

    [ObservableProperty]
    ValidatableObject<string> _yourEmail = new ValidatableObject<string>();

    [ObservableProperty]
    ValidatableObject<string> _valCode = new ValidatableObject<string>();

    /// <summary>
    /// Controls whether SaveResult is shown as an error; it is set true at the start of each submit
    /// and false on failure.
    /// </summary>
    [ObservableProperty]
    bool _isResultValid;

    [ObservableProperty]
    string _saveResult;

    [ObservableProperty]
    bool _isValid;

    [ObservableProperty]
    string _textWidth;

    [ObservableProperty]
    ImageSource _validationCodeImg;

    [ObservableProperty]
    bool _isShowSuccess;

    /// <summary>
    /// Starts true; NextAsync sets it false once the server reports more than five attempts, and
    /// nothing here sets it back.
    /// </summary>
    [ObservableProperty]
    bool _canNext=true;
    #endregion

    #region Public Methods

    public ForgotPasswordVm(AppSetting appSetting,IRequestProvider requestProvider,IOpenUrlService openUrlService,IIdentityService identityService,IUserService iuserService, ISettingService settingService,INavigationService navigationService
        )
        : base(navigationService,settingService,identityService,false)
    {
        _appSetting = appSetting;
        _requestProvider = requestProvider;
        _openUrlService = openUrlService;
        _identityService = identityService;
        _iuserService= iuserService;
        _settingService = settingService;
        // Converts the main display width from pixels to device-independent units and leaves a
        // 40-unit margin; for example 1080 px at density 2.75 gives about 392.7, so TextWidth
        // becomes the string of about 352.7.
        var deviceWidth = DeviceDisplay.MainDisplayInfo.Width;
        var density = DeviceDisplay.MainDisplayInfo.Density;
        var width = deviceWidth / density;
        TextWidth = (width - 40).ToString();
    }

    public override async Task InitializeAsync()
    {
        // Rules are appended rather than replaced, so calling InitializeAsync again would add each
        // rule a second time.
        AddValidations();
        await GetValidationCode();
    }

    /// <summary>
    /// Both rules are evaluated before IsValid is set (&amp; does not stop at the first false), so
    /// each field shows its own message.
    /// </summary>
    void Validate()
        => IsValid = YourEmail.Validate() & ValCode.Validate();

    #endregion

    #region private method

    private void AddValidations()
    {
        YourEmail.Validations.Add(new IsNotNullOrEmptyRule<string>
        {
            ValidationMessage = "Your Email is required."
        });
        YourEmail.Validations.Add(new IsEmailRule<string>
        {
            ValidationMessage = "Your Email is invalid."
        });

        ValCode.Validations.Add(new IsNotNullOrEmptyRule<string>
        {
            ValidationMessage = "Validation Code is required."
        });
    }

    private async Task GetValidationCode()
    {
        // On a failed response the current image is left unchanged.
        var valCode = await _iuserService.GetPasswordVerifycode();
        if (valCode.Ok)
        {
            // The factory calls TextHelper.BytesToStream on the captured bytes whenever the image
            // source asks for a stream.
            ValidationCodeImg = ImageSource.FromStream(() =>
            {
                return TextHelper.BytesToStream(valCode.Data);
            });
        }
    }

    #endregion

    #region command
    [RelayCommand]
    private async Task UpdateValidationCodeImgAsync()
    {
        await GetValidationCode();
    }

    [RelayCommand]
    private async Task NextAsync()
    {
        // Validation runs outside the busy wrapper, so invalid input returns without busy state or
        // a service call.
        Validate();
        if (!IsValid)
        {
            return;
        }

        await IsBusyFor(async () =>
        {
            await Task.Delay(10);
            // Set ahead of the request so a message from an earlier attempt is hidden while this
            // one runs.
            IsResultValid = true;
            var result = await _iuserService.GetRetrievePassword(new UserRetrievePassInput { Email = YourEmail.Value, VerifyCode = ValCode.Value });
            if (result.Ok)
            {
                IsShowSuccess = true;
            }
            else
            {
                // A failure with ErrorLevel.None returns with no message, no new image and no
                // change to CanNext.
                if(!result.Ok && result.ErrorLevel == ErrorLevel.None)
                {
                    return;
                }
                if (!string.IsNullOrWhiteSpace(result.Msg))
                {
                    IsResultValid = false;
                    SaveResult = result.Msg;

                    if (result.Data != null)
                    {
                        // TryCount is checked only when the server returned data; a TryCount of 6
                        // disables the next step and skips reloading the image, while 5 still gets
                        // a new code.
                        if (result.Data.TryCount > 5)
                        {
                            CanNext = false;
                            return;
                        }
                    }
                    await GetValidationCode();
                }
                else
                {
                    // A failure with no message still shows generic text and reloads the code
                    // image.
                    IsResultValid = false;
                    SaveResult = "Save failed";
                    await GetValidationCode();
                }
            }
        });
    }

    [RelayCommand]
    private async Task CsEmailAsync()
    {
        // When the device cannot compose mail, the command does nothing and gives no feedback.
        if (Email.Default.IsComposeSupported)
        {
            string subject = "";
            string body = "";
            // The draft is plain text with an empty subject and body, addressed to one support
            // recipient.
            string[] recipients = new[] { "cs@support.example" };

            var message = new EmailMessage
            {
                Subject = subject,
                Body = body,
                BodyFormat = EmailBodyFormat.PlainText,
                To = new List<string>(recipients),
            };
            await Email.Default.ComposeAsync(message);
        }
    }

    [RelayCommand]
    private async Task NotThingAsync()
    {
        await Task.CompletedTask;
    }

    #endregion

}
