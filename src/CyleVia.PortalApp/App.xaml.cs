/*
 * Builds the root shell and keeps the platform status bar, plus any NavigationPage bar, black or
 * white to match the system theme. The theme-change handler is attached on start and resume and
 * detached on sleep, and each of these also repaints the bars at once.
 */
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.Theme;

namespace CyleVia.PortalApp;

public partial class App : Application
{
    private readonly ITheme _theme;

    public App(INavigationService navigationService, ITheme theme)
    {
        _theme = theme;
        InitializeComponent();
        InitApp();

        MainPage = new AppShell(navigationService);
    }

    private void InitApp()
    {
        // The value is discarded; the property is read only so VersionTracking is touched at
        // startup.
        _ = VersionTracking.IsFirstLaunchEver;
    }

    protected override async void OnStart()
    {
        base.OnStart();
        OnResume();
    }

    protected override void OnSleep()
    {
        SetStatusBar();

        // Detaching here pairs with the attach in OnResume, so sleep and resume cycles never
        // register the handler twice.
        RequestedThemeChanged -= App_RequestedThemeChanged;
    }

    protected override void OnResume()
    {
        SetStatusBar();

        RequestedThemeChanged += App_RequestedThemeChanged;
    }

    private void App_RequestedThemeChanged(object sender, AppThemeChangedEventArgs e)
    {
        Dispatcher.Dispatch(() =>
        {
            SetStatusBar();
        });
    }

    private void SetStatusBar()
    {
        // MainPage is an AppShell, not a NavigationPage, so unless MainPage is replaced this is
        // null and only the status bar changes.
        var nav = Current.MainPage as NavigationPage;
        if (Current.RequestedTheme == AppTheme.Dark)
        {
            _theme?.SetStatusBarColor(Colors.Black, false);
            if (nav != null)
            {
                nav.BarBackgroundColor = Colors.Black;
                nav.BarTextColor = Colors.White;
            }
        }
        else
        {
            _theme?.SetStatusBarColor(Colors.White, true);
            if (nav != null)
            {
                nav.BarBackgroundColor = Colors.White;
                nav.BarTextColor = Colors.Black;
            }
        }
    }
}
