/*
 * Backs an app information screen. It holds fixed about text and a version-notes list whose
 * visibility a command toggles. It also has a command that opens a result popup and one that
 * forwards a link to CommonHelper.GoUri. AddAppInfoAction builds a fresh ResultView on every run
 * and stores it in resultView. CloseAllPopup later hides that same stored instance through the
 * navigation service, so closing only targets the most recently opened popup.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CyleVia.PortalApp.Helper;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.User;
using CyleVia.PortalApp.Services.Identity;
using System.Collections.ObjectModel;
using static CyleVia.PortalApp.Helper.CommonHelper;

namespace CyleVia.PortalApp.ViewModels.Users
{
    public partial class AppInfoViewModel : ViewModelBase, IPopupContainerViewModelBase
    {
        private readonly IUserService _iUserService;
        private readonly INavigationService navigationService;
        private readonly IServiceProvider serviceProvider;
        private CommunityToolkit.Maui.Views.Popup editAppInfoView;
        /// <summary>
        /// Holds the popup last opened by AddAppInfoAction and is the one CloseAllPopup hides.
        /// </summary>
        private CommunityToolkit.Maui.Views.Popup resultView;

        /// <summary>
        /// Items are anonymous objects exposing Version and Content, so bindings can only reach
        /// them by those property names.
        /// </summary>
        [ObservableProperty]
        public ObservableCollection<object> _versionList;

        [ObservableProperty]
        public bool _isShowVersion;

        [RelayCommand]
        public void ToggleShowVersion()
        {
            // Setting the generated IsShowVersion property rather than the field makes the change
            // notification fire.
            IsShowVersion = !IsShowVersion;
        }

        public AppInfoViewModel(
            IUserService iUserService,
            INavigationService navigationService,
            IServiceProvider serviceProvider,
            ISettingService settingService,
            IIdentityService identityService) :
            base(navigationService,
                settingService,
                identityService,
                false)
        {
            _iUserService = iUserService;
            this.navigationService = navigationService;
            this.serviceProvider = serviceProvider;

            // The string argument is ignored by AddAppInfoAction. The can-execute check returns
            // false while PopupLoading is true.
            AddAppInfoCommand = new Command<string>(AddAppInfoAction, (o) =>
            {
                return !PopupLoading;
            });

            // Seeded with a single entry whose Content lists the release notes, separated by \r\n
            // line breaks.
            VersionList = new ObservableCollection<object>
            {
                new
                {
                    Version = "2.0.0",
                    Content = "1. Add Guest-Booking business \r\n2. Redesigned user login logic \r\n3. Add a new design of the HOME page and UI elements \r\n4. Update the popup logic, optimize the popup animation \r\n5. Added a rollback reminder button \r\n6. Merged the Inspection Details page and the Edit page \r\n7. Trim the bottom column"
                }
            };
        }

        /// <summary>
        /// Returns void so it fits the Command&lt;string&gt; delegate. Each call replaces
        /// resultView, so an earlier popup is no longer reachable from CloseAllPopup.
        /// </summary>
        private async void AddAppInfoAction(string obj)
        {
            resultView = new CyleVia.PortalApp.Views.Popup.ResultView();

            await navigationService.ShowPopupAsync(resultView);
        }

        public Command<string> AddAppInfoCommand { get; set; }

        /// <summary>
        /// A plain auto-property with no change notification, read only by the add command's
        /// can-execute check.
        /// </summary>
        public bool PopupLoading { get; set; }

        /// <summary>
        /// Default about text, using \r\n for paragraph breaks and bullet characters for list
        /// lines.
        /// </summary>
        [ObservableProperty]
        public string _content = "V-Trust is the biggest product inspection company from Asia, using full-time inspectors only, providing quality control, supplier evaluation and lab testing services to overseas buyers.\r\n\r\nOur user-friendly app assists you to:\r\n● Swiftly book inspections or audits with minimal order details.\r\n● Effortlessly track the progress and schedules of your inspection orders.\r\n● Instantly access reports and make informed decisions on shipment approvals or rejections, right from your mobile device.\r\nWhether you're an existing V-Trust client or new to our services, logging in is a breeze. Simply use your current account credentials or quickly create a new account within the app.";

        /// <summary>
        /// Hides the result popup that the add command opened.
        /// </summary>
        public async Task CloseAllPopup()
        {
            // resultView is null until AddAppInfoAction has run at least once, and it is passed as
            // is.
            await navigationService.HidePopupAsync(resultView);
        }

        [RelayCommand]
        private async Task GoUri(object obj)
        {
            // Forwards the bound command parameter unchanged.
            await CommonHelper.GoUri(obj);
        }
    }
}
