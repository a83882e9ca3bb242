/*
 * Root Shell that hands control to the navigation service once a platform handler is attached.
 */
using CommunityToolkit.Maui;
using CyleVia.PortalApp.Services.Navigation;

namespace CyleVia.PortalApp;

public partial class AppShell : Shell
{
    private readonly INavigationService _navigationService;

    public AppShell(INavigationService navigationService)
    {
        _navigationService = navigationService;
        InitializeComponent();
    }

    protected override async void OnHandlerChanged()
    {
        base.OnHandlerChanged();
        if (Handler != null) // Check for the initial setup.
        {
            // This runs on every change to a non-null handler, so a replaced handler starts
            // initialization again.
            await _navigationService.InitializeAsync();
        }
    }

}
