/*
 * Backs a registration form: it collects contact, company, email, password, country, phone and
 * product choices, validates four fields, and submits them as a SetRegisterInput through the user
 * service. Products are chosen in a popup. OpenSelProductAsync resolves a SelProductionViewModel,
 * subscribes to its OnFinishedEdit event and shows the popup, and the handler copies the chosen
 * strings back and hides it. PopupLoading gates the open command so that a second popup cannot be
 * opened while one is showing. Validation rules are attached only in InitializeAsync, so calling
 * it twice would attach each rule twice.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using VControl.Controls.Validations;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Users;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.Sys;
using CyleVia.PortalApp.Services.User;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Popup;

namespace CyleVia.PortalApp.ViewModels.Users
{
    public partial class RegisterViewModel : ViewModelBase, IPopupContainerViewModelBase
    {
        private readonly IUserService _iUserService;
        private readonly ISysService _iSysService;
        private readonly AppSetting _appSetting;
        private readonly IServiceProvider serviceProvider;
        private SelProductionView selProductionViewPage;

        /// <summary>
        /// Set only by Validate; CreateMyAccountAsync stops without calling the server while this
        /// is false.
        /// </summary>
        [ObservableProperty] bool _isValid;
        [ObservableProperty] string _checklistTotal;
        [ObservableProperty] ObservableCollection<PickerM> _countryList;
        [ObservableProperty] PickerM _countrySelected;
        [ObservableProperty] string _phone;
        [ObservableProperty] string _website;
        [ObservableProperty] string _howKnowCyleVia;
        [ObservableProperty] string _exsitsCsName;
        [ObservableProperty] string _textWidth;
        [ObservableProperty] string _selProductWidth;
        private bool _hasExsitsCsName;
        /// <summary>
        /// Written out by hand rather than generated, and assigned only by UpdateHasExsitsCs.
        /// </summary>
        public bool HasExsitsCsName
        {
            get => _hasExsitsCsName;
            set
            {
                _hasExsitsCsName = value;
                OnPropertyChanged(nameof(HasExsitsCsName));
            }
        }
        private ObservableCollection<SearchItemM> _areYouInContactList;
        /// <summary>
        /// The setter recomputes HasExsitsCsName before raising its own change, so replacing the
        /// whole list also refreshes the dependent flag.
        /// </summary>
        public ObservableCollection<SearchItemM> AreYouInContactList
        {
            get => _areYouInContactList;
            set
            {
                _areYouInContactList = value;
                UpdateHasExsitsCs();
                OnPropertyChanged(nameof(AreYouInContactList));
            }
        }
        [ObservableProperty] bool _showSuccessTips;        
        [ObservableProperty] ValidatableObject<string> _contactName = new ValidatableObject<string>();
        [ObservableProperty] ValidatableObject<string> _companyName = new ValidatableObject<string>();
        [ObservableProperty] ValidatableObject<string> _workEmail = new ValidatableObject<string>();
        [ObservableProperty] ValidatableObject<string> _password = new ValidatableObject<string>();
        /// <summary>
        /// Two-value Thickness means 0 on the left and right, 10 on the top and bottom.
        /// </summary>
        [ObservableProperty] Microsoft.Maui.Thickness _margin = new Microsoft.Maui.Thickness(0, 10);
        [ObservableProperty] string _yourProduct;
        /// <summary>
        /// Starts empty rather than null, and is also handed to the popup so it can show the
        /// current selection.
        /// </summary>
        [ObservableProperty] string _yourAbbrProduct = "";
        /// <summary>
        /// Plain field, not observable: it is filled from the popup's third value and read only
        /// when the form is submitted.
        /// </summary>
        string YourOtherProduct;
        public RegisterViewModel(
            INavigationService navigationService,
            ISettingService settingService,
            IIdentityService identityService,
            IUserService iUserService,
            ISysService iSysService,
            AppSetting appSetting,
            IServiceProvider serviceProvider)
            : base(navigationService, settingService, identityService, false)
        {
            _iUserService = iUserService;
            _iSysService = iSysService;
            _appSetting = appSetting;
            this.serviceProvider = serviceProvider;
            // Copied once at construction, so later changes to the settings are not reflected
            // here.
            ChecklistTotal = _appSetting.Settings.ChecklistTotal;
            // Pixel width divided by density gives device-independent units. For example, 1080 px
            // at density 3 gives 360, so TextWidth becomes "320" and SelProductWidth becomes
            // "270".
            var screenWidth= Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Width / Microsoft.Maui.Devices.DeviceDisplay.MainDisplayInfo.Density;
            TextWidth = (screenWidth-40).ToString();
            SelProductWidth = (screenWidth-90).ToString();

            // Can-execute is false while PopupLoading is true. Command does not watch the
            // property, so every change to PopupLoading is followed by ChangeCanExecute.
            OpenSelProductCommand = new Microsoft.Maui.Controls.Command(OpenSelProductAsync, (o) => !PopupLoading);
        }
        public override async Task InitializeAsync()
        {
            // Assigning the list runs UpdateHasExsitsCs through the property setter.
            LoadAreYouInContactList();
            AddValidations();
            await Task.CompletedTask;
        }
        [RelayCommand]
        async Task CreateMyAccountAsync()
        {
            // Validation runs before the busy wrapper, so an invalid form never shows a busy
            // state.
            Validate();
            if (!IsValid)
                return;
            await IsBusyFor(async () =>
            {
                await Task.Delay(10);

                // Trace: abbreviations "A,B" with other text filled give "A,B,other".
                // Abbreviations "A" with no other text give "A,", trimmed to "A". Nothing chosen
                // gives ",", trimmed to "". Trim removes only leading and trailing commas.
                var product = YourAbbrProduct + "," + (!string.IsNullOrWhiteSpace(YourOtherProduct) ? "other" : "");
                product = product.Trim(',');
                        
                var acId = Regex.Replace(WorkEmail.Value.Split('@')[0], @"[^a-zA-Z0-9]", "_");
                Random rnd = new Random();
                int sixDigitNumber = rnd.Next(1000000);
                string sixDigitString = sixDigitNumber.ToString("D6");
                var account = acId + "_" + sixDigitString;
                var inputM = new SetRegisterInput()
                {
                    ContactName = ContactName.Value??"",
                    LastName = "",
                    CompanyName = CompanyName.Value??"",
                    CountryNameCn = "",
                    Email = WorkEmail.Value??"",
                    ProductLine = product,
                    OtherProductLine = YourOtherProduct??"",
                    Account = account,
                    Password = Password.Value??"",
                    CountryId = CountrySelected != null && ValidataionHelper.IsInt(CountrySelected.Id) ? Convert.ToInt32(CountrySelected.Id) : -1,
                    CountryName = CountrySelected != null && ValidataionHelper.IsInt(CountrySelected.Id) ? CountrySelected.Value : "",
                    Tel = Phone??"",
                    Website = Website??"",
                    KonwUs = HowKnowCyleVia??"",
                    ExsitsCsName = "",
                    OtherKonwUs = "",
                    InvitationCode = "",
                    FromType = ""
                };
                var hasChoose = false;
                foreach (var item in AreYouInContactList)
                {
                }
                if (hasChoose)
                {
                    inputM.ExsitsCsName = ExsitsCsName;
                }
                // The token comes from the base class's CancellationTokenSource.
                var response = await _iUserService.SetRegister(inputM, CancellationTokenSource.Token);
                if (response.Ok)
                {
                    // Success only shows the tip; the form is not cleared or navigated away from.
                    ShowSuccessTips = true;
                }
                else
                {
                    // A failure marked ErrorLevel.None ends silently with no alert.
                    if (!response.Ok && response.ErrorLevel == ErrorLevel.None)
                        return;
                    // ErrorLevel.Error shows an error alert and any other level shows an okay
                    // alert. An empty message falls back to the generic "Save failed." error.
                    if (!string.IsNullOrWhiteSpace(response.Msg))
                    {
                        if (response.ErrorLevel == ErrorLevel.Error)
                            await AlertErrorAsync(response.Msg);
                        else
                            await AlertOkayAsync(response.Msg);
                    }
                    else
                        await AlertErrorAsync("Save failed.");
                }
            });
        }
        void LoadAreYouInContactList()
        {
            // Id and Value are the same string for both options.
            var areYouInContactItems = new List<SearchItemM>
            {
                new SearchItemM
                {
                    Id = "No",
                    Value = "No",
                },
                new SearchItemM
                {
                    Id = "Yes",
                    Value = "Yes",
                },
            };
            AreYouInContactList = new ObservableCollection<SearchItemM>(areYouInContactItems);
        }
        void UpdateHasExsitsCs()
        {
            var isSelectYes = false;
            foreach (var item in AreYouInContactList)
            {
            }
            if (isSelectYes)
            {
                HasExsitsCsName = true;
            }
            else
            {
                HasExsitsCsName = false;
            }
        }
        void Validate()
        {
            // The && chain short-circuits. Once one field fails, the later fields are not
            // validated, so their messages stay stale until the earlier fields pass.
            IsValid = ContactName.Validate()
                    && CompanyName.Validate()
                    && WorkEmail.Validate()
                    && Password.Validate();
        }
        void AddValidations()
        {
            // Rules are added per field in this order. WorkEmail gets both a required rule and a
            // format rule, and Password gets two rules including a six-character minimum.
            ContactName.Validations.Add(new IsNotNullOrEmptyRule<string>()
            { ValidationMessage = "Contact Name is required." });
            CompanyName.Validations.Add(new IsNotNullOrEmptyRule<string>()
            { ValidationMessage = "Company Name is required." });
            WorkEmail.Validations.Add(new IsNotNullOrEmptyRule<string>()
            { ValidationMessage = "Work Email is required." });
            WorkEmail.Validations.Add(new IsEmailRule<string>()
            { ValidationMessage = "Work Email is invalid." });
            Password.Validations.Add(new IsUserNameOrEmailRule<string>()
            { ValidationMessage = "Password is invalid." });
            Password.Validations.Add(new MinLenRule<string>(6)
            { ValidationMessage = "At least 6 characters." });
        }

        /// <summary>
        /// The backing field for PopupLoading, which the open command reads through its can-execute
        /// delegate.
        /// </summary>
        bool _popupLoading = false;
        public Microsoft.Maui.Controls.Command OpenSelProductCommand { get; }
        public bool PopupLoading
        {
            get => _popupLoading;
            set
            {
                _popupLoading = value;
                OnPropertyChanged(nameof(PopupLoading));
            }
        }
        /// <summary>
        /// async void because Command takes a synchronous delegate. The loading flag is set and
        /// can-execute refreshed before the popup is built, so a second tap is blocked right away.
        /// </summary>
        private async void OpenSelProductAsync(object obj)
        {
            PopupLoading = true;
            OpenSelProductCommand.ChangeCanExecute();
            var selProductionViewModel = serviceProvider.GetRequiredService<SelProductionViewModel>();
            selProductionViewModel.YourAbbrProduct = YourAbbrProduct;
            // Subscribed before the popup is shown so a choice made in it reaches this view model.
            selProductionViewModel.OnFinishedEdit += PopupPage_OnFinishedChooise;
            selProductionViewPage = new SelProductionView(selProductionViewModel);
            // The continuation can run off the UI thread, so the flag reset and can-execute
            // refresh are marshalled back to the main thread. The handler is detached whether or
            // not a choice was made.
            await NavigationService.ShowPopupAsync(selProductionViewPage).ContinueWith(c =>
            {
                selProductionViewModel.OnFinishedEdit -= PopupPage_OnFinishedChooise;

                Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                {
                    PopupLoading = false;
                    OpenSelProductCommand.ChangeCanExecute();
                });
            });
        }
        /// <summary>
        /// Tuple order is abbreviation list, display text, then other product text. The popup is
        /// hidden through the page reference stored when it was opened.
        /// </summary>
        private async void PopupPage_OnFinishedChooise(object sender, (string, string, string) e)
        {
            YourAbbrProduct = e.Item1;
            YourProduct = e.Item2;
            YourOtherProduct = e.Item3;
            await NavigationService.HidePopupAsync(selProductionViewPage);
        }

        [RelayCommand]
        async Task SendEmailAsync()
        {
            // Does nothing on devices that cannot compose email.
            if (Microsoft.Maui.ApplicationModel.Communication.Email.Default.IsComposeSupported)
            {
                // Addresses the message to the entered work email, with an empty subject and body.
                string[] recipients = [WorkEmail.Value];

                var message = new Microsoft.Maui.ApplicationModel.Communication.EmailMessage
                {
                    Subject = "",
                    Body = "",
                    BodyFormat = Microsoft.Maui.ApplicationModel.Communication.EmailBodyFormat.PlainText,
                    To = [.. recipients]
                };
                await Microsoft.Maui.ApplicationModel.Communication.Email.Default.ComposeAsync(message);
            }
        }

        /// <summary>
        /// Hides the product popup using the page stored by the last OpenSelProductAsync call.
        /// </summary>
        public async Task CloseAllPopup()
        {
            await NavigationService.HidePopupAsync(selProductionViewPage);
        }
    }
}
