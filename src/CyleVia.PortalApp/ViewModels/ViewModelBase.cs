/*
 * Base for page and popup view models. It holds the navigation, setting and identity services,
 * runs InitializeAsync once through InitializeAsyncCommand, and counts nested busy work into
 * IsBusy. It resolves the dialog service from the Ioc container for alerts. Sign-in is a modal
 * page that is awaited until it leaves the modal stack; after that the view model initializes
 * again.
 */
using System.Diagnostics;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Input;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Dialog;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Views;

namespace CyleVia.PortalApp.ViewModels
{
    public abstract partial class ViewModelBase : ObservableObject, IViewModelBase
    {
        /// <summary>
        /// Set at construction: when true, the first InitializeAsync runs inside IsBusyFor, so the
        /// page shows busy while it loads.
        /// </summary>
        private readonly bool _needLoading;
        /// <summary>
        /// The number of IsBusyFor calls still running; IsBusy is true while it is above zero.
        /// </summary>
        private int _busyCount;

        [ObservableProperty]
        private bool _isBusy;

        [ObservableProperty]
        private bool _isInitialized;

        public ViewModelBase(INavigationService navigationService, ISettingService settingService, IIdentityService identityService, bool needLoading = false)
        {
            NavigationService = navigationService;
            SettingService = settingService;
            IdentityService = identityService;
            _needLoading = needLoading;
            // Runs once per view model, when its page first appears; screens that load data show
            // the busy state meanwhile.
            InitializeAsyncCommand = new AsyncRelayCommand(async () =>
            {
                if (IsInitialized)
                {
                    return;
                }

                // Set before the await, so a second Appearing during the load returns at once
                // instead of loading twice.
                IsInitialized = true;
                await (_needLoading ? IsBusyFor(InitializeAsync) : InitializeAsync());
            });
        }

        public INavigationService NavigationService { get; }

        public ISettingService SettingService { get; }

        protected IIdentityService IdentityService { get; }

        protected CancellationTokenSource CancellationTokenSource { get; private set; } = new();

        public IAsyncRelayCommand InitializeAsyncCommand { get; }

        public bool IsAuthenticated => SettingService.IsAuthenticated;

        /// <summary>
        /// Where BackAsync goes; empty goes back one page.
        /// </summary>
        public string BackPath { get; set; }

        public virtual Task InitializeAsync() => Task.CompletedTask;

        public virtual void ApplyQueryAttributes(IDictionary<string, object> query)
        {
        }

        public async Task IsBusyFor(Func<Task> unitOfWork)
        {
            IsBusy = ++_busyCount > 0;
            try
            {
                await unitOfWork();
            }
            finally
            {
                // Example: two overlapping calls raise the count to 2; when the first ends it
                // drops to 1 and IsBusy stays true, and only the end of the second clears it. The
                // finally keeps the count right when the work throws.
                IsBusy = --_busyCount > 0;
            }
        }

        /// <summary>
        /// Resolves the dialog service from Ioc.Default on each call, so that container must be
        /// configured before any alert.
        /// </summary>
        public Task AlertErrorAsync(string message) => Ioc.Default.GetRequiredService<IDialogService>().ShowAlertAsync(message, "Error", "OK");

        public Task AlertOkayAsync(string message) => Ioc.Default.GetRequiredService<IDialogService>().ShowAlertAsync(message, "", "OK");

        /// <summary>
        /// Shows the sign-in page over the app and, once it is closed (not merely covered by Forgot
        /// Password or Register), initializes this view model again so it shows the signed-in state.
        /// </summary>
        public async Task PerformLogin()
        {
            var signInPage = Ioc.Default.GetRequiredService<SignInPage>();
            var closed = new TaskCompletionSource();
            signInPage.Disappearing += (_, _) =>
            {
                // Disappearing also fires when another page is pushed over sign-in; the wait is
                // released only once sign-in is off the modal stack, and TrySetResult tolerates
                // repeated firing.
                if (!Shell.Current.Navigation.ModalStack.Contains(signInPage))
                {
                    closed.TrySetResult();
                }
            };
            await NavigationService.PushModalAsync(signInPage);
            await closed.Task;
            OnPropertyChanged(nameof(IsAuthenticated));
            // Calls InitializeAsync directly, going past the once-only guard of
            // InitializeAsyncCommand.
            await InitializeAsync();
        }

        public void PerformLogout()
        {
            SettingService.ClearToken();
            OnPropertyChanged(nameof(IsAuthenticated));
        }

        public void DebugInfo(string message) => Debug.WriteLine(message);

        [RelayCommand]
        public virtual Task BackAsync() => string.IsNullOrWhiteSpace(BackPath) ? NavigationService.PopAsync() : NavigationService.NavigateToAsync(BackPath);

        [RelayCommand]
        private Task GoPage(string route) => NavigationService.NavigateToAsync(route);
    }
}
