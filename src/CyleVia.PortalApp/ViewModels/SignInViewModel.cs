/*
 * Runs the user-name and password sign-in screen and offers a web sign-in URL as an alternative.
 * InitializeAsync attaches the validation rules and fills in the last user name. SignInAsync
 * validates the fields, fetches a PEM public key from the login-key endpoint and RSA-encrypts the
 * password with it. It then trades the user name and encrypted password for a token through the
 * identity service. On success it stores the token and user name through the setting service and
 * closes the modal. The validation commands recompute IsValid, either by running both fields'
 * rules or by reusing the other field's last result.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Storage;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VControl.Controls.Validations;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.OpenUrl;
using CyleVia.PortalApp.Services.RequestProvider;

using Sentry;
using Microsoft.Maui.Devices;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Storage;
using System.Text;
using Microsoft.Maui.ApplicationModel;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Utilities.Encoders;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Security;

namespace CyleVia.PortalApp.ViewModels
{
    public partial class SignInViewModel : ViewModelBase
    {
        [ObservableProperty]
        ValidatableObject<string> _userName = new();

        [ObservableProperty]
        ValidatableObject<string> _password = new();

        [ObservableProperty]
        private bool _isValid;

        /// <summary>
        /// Set false when the key fetch or the token request fails, and LoginResult then holds the
        /// reason to show.
        /// </summary>
        [ObservableProperty]
        private bool _isResultValid;

        [ObservableProperty]
        private string _loginButtonText = "Log In";

        [ObservableProperty]
        private string _loginResult;

        [ObservableProperty]
        private bool _isMock;

        [ObservableProperty]
        private bool _isLogin;

        [ObservableProperty]
        private string _loginUrl;

        [ObservableProperty]
        private double _corlWidth;

        [ObservableProperty]
        Thickness _margin = new Thickness(40, 3, 0, 0);

        private readonly IRequestProvider _requestProvider;
        private readonly IOpenUrlService _openUrlService;
        private readonly IIdentityService _identityService;
        private readonly ISettingService _settingService;
        private readonly AppSetting _appSetting;

        public SignInViewModel(
          AppSetting appSetting,
          IRequestProvider requestProvider,
          IOpenUrlService openUrlService,
          IIdentityService identityService,
          ISettingService settingService,
          INavigationService navigationService) : base(navigationService, settingService, identityService, false)
        {
            _appSetting = appSetting;
            _requestProvider = requestProvider;
            _openUrlService = openUrlService;
            _identityService = identityService;
            _settingService = settingService;            
            // Screen width in device-independent units minus 80; for example, 1080 px at density 3
            // gives 360 − 80 = 280.
            CorlWidth = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density - 80;
            InitEvents();
        }

        public override async Task InitializeAsync()
        {
            AddValidations();
            UserName.Value = _settingService.LastUserName;
            // Resets the Sentry user to an empty name, with "{{auto}}" telling Sentry to infer the
            // IP address itself.
            SentrySdk.ConfigureScope(scope =>
            {
                scope.User = new SentryUser
                {
                    Username = "",
                    IpAddress = "{{auto}}"
                };
            });
            await Task.CompletedTask;
        }

        public void InitEvents()
        {
        }

       public override async Task BackAsync()
        {
           // ContinueWith with an async lambda returns a Task<Task>, so awaiting it completes once
           // the lambda reaches its first await. BackAsync therefore returns before the one-second
           // delay and the modal pop, and that pop is marshalled to the main thread.
           await base.BackAsync().ContinueWith(async c =>
           {
               await Task.Delay(1000);
               await MainThread.InvokeOnMainThreadAsync(async () =>
               {
                   await NavigationService.PopModalAsync();
               });
           });
        }

        [RelayCommand]
        private async Task SignInAsync()
        {
           await IsBusyFor(async () =>
            {
                // With the && in Validate, a failing user name leaves the password rules unrun for
                // this attempt.
                Validate();
                if (!IsValid) return;

                DebugInfo("Start Log In");
                LoginButtonText = "Log In...";

                IsResultValid = true;
                bool isAuthenticated = false;
                HttpTokenResult tokenResult;
                string newPassword = "";
                try
                {
                    // The response's Msg carries the PEM public key text that EncryptPassword
                    // parses below.
                    HttpResult<ResponseResult> loginKeyResult = await _requestProvider.GetAsync<ResponseResult>(_appSetting.Auth.LoginKeyEndpoint);
                    if (!loginKeyResult.Ok)
                    {
                        IsResultValid = false;
                        LoginResult = loginKeyResult.Msg;
                        return;
                    }

                    newPassword = EncryptPassword(Password.Value, loginKeyResult.Msg);
                    tokenResult = await _identityService.GetTokenByOwnerPwdAsync(UserName.Value, newPassword,CancellationTokenSource.Token);
                    if (tokenResult.Ok)
                    {
                        // The token is stored before isAuthenticated is set, so navigation happens
                        // only after it has been saved.
                        _settingService.SetToken(tokenResult.Token);
                        await Task.Delay(10);
                        isAuthenticated = true;
                        DebugInfo("Setting Token");
                    }
                    else
                    {
                        IsResultValid = false;
                        // Shows ErrorDescription when present, otherwise the shorter Error code.
                        LoginResult = tokenResult.ErrorDescription??tokenResult.Error;
                    }                    
                }
                catch (Exception ex)
                {
                    // An exception is reported to Sentry but leaves isAuthenticated false, so the
                    // modal stays open and no LoginResult is set.
                    TextHelper.SendSentryException(ex, "");
                }
                finally
                {
                    // This also runs on the early return after a failed key fetch, so the button
                    // text is always restored.
                    LoginButtonText = "Log In";
                }
               
                if (isAuthenticated)
                {
                    IsResultValid = true;

                    // Saved only after a successful sign-in; InitializeAsync uses it to fill in
                    // the field next time.
                    _settingService.LastUserName = UserName.Value;
                    await NavigationService.PopModalAsync();
                }
            });
        }
        /// <summary>
        /// Strips the PEM header, footer and CRLFs, then base64-decodes the key into a BouncyCastle
        /// public key. It encrypts the UTF-8 password as one RSA block with PKCS#1 v1.5 padding and
        /// returns the result as base64. Because it is one block, the input is limited to the key
        /// size in bytes minus 11; a 2048-bit key allows 256 − 11 = 245 bytes.
        /// </summary>
        private string EncryptPassword(string pwd, string publicKey)
        {
            publicKey = publicKey.Replace("\r\n", "")
               .Replace("-----BEGIN PUBLIC KEY-----", "")
               .Replace("-----END PUBLIC KEY-----", "");

            var pub = Org.BouncyCastle.Security.PublicKeyFactory
                   .CreateKey(Convert.FromBase64String(publicKey));
            var rsa = new Pkcs1Encoding(new RsaEngine());
            rsa.Init(true, pub);

            var text = Encoding.UTF8.GetBytes(pwd);
            text = rsa.ProcessBlock(text, 0, text.Length);

            return Convert.ToBase64String(text);
        }    

        [RelayCommand]
       async Task SignInWebAsync()
        {
            await IsBusyFor(async () =>
             {
                 await Task.Delay(10);
                 // Builds the authorization request URL for web sign-in, and IsLogin then signals
                 // the bound view to use it.
                 LoginUrl = _identityService.CreateAuthorizationRequest();
                 IsLogin = true;
             });
            
        }
        public void InvalidateMock()
        {
            // Mirrors the UseMocks app setting into a bindable flag.
            IsMock = _appSetting.Settings.UseMocks;
        }
        [RelayCommand]
        void Validate()
        {
            IsValid = UserName.Validate() && Password.Validate();
        }

        [RelayCommand]
        void ValidateUserName(object obj)
        {
            // Re-runs only the user-name rules and reuses the password's last IsValid result, so
            // editing one field does not re-flag the other.
            IsValid = UserName.Validate() && Password.IsValid;
        }

        [RelayCommand]
        void ValidatePassword(object obj)
        {
            IsValid = Password.Validate() && UserName.IsValid;
        }

        void AddValidations()
        {
            // Rules run in the order they are added: presence first, then length, then format.
            UserName.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Username or Email is required." });
            UserName.Validations.Add(new MinLenRule<string>(4) { ValidationMessage = "At least 4 characters." });
            UserName.Validations.Add(new IsUserNameOrEmailRule<string> { ValidationMessage = "Username or Email is invalid." });

            Password.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "The Password field is required." });
            Password.Validations.Add(new MinLenRule<string>(6) { ValidationMessage = "At least 6 characters." });
        }
    }
}
