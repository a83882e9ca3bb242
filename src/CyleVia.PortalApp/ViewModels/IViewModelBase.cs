/*
 * Extends IQueryAttributable so that Shell navigation can hand query parameters to implementers,
 * and exposes navigation, settings, read-only busy, authenticated and initialized flags, and both
 * a command and a method for asynchronous initialization.
 */
using CommunityToolkit.Mvvm.Input;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Navigation;

namespace CyleVia.PortalApp.ViewModels
{
    public interface IViewModelBase : IQueryAttributable
    {
        INavigationService NavigationService { get; }

        ISettingService SettingService { get; }

        IAsyncRelayCommand InitializeAsyncCommand { get; }

        bool IsAuthenticated { get; }

        bool IsBusy { get; }

        bool IsInitialized { get; }

        Task InitializeAsync();
    }
}
