/*
 * Wraps Shell navigation. Routes go through GoToAsync, back is the relative route "..", and modals
 * use the navigation stack. Popups are shown on the main thread, and the set of open popups is the
 * state that ShowPopupAsync and HidePopupAsync share.
 */
using CommunityToolkit.Maui.Views;

namespace CyleVia.PortalApp.Services.Navigation;

/// <summary>
/// Navigation over the app Shell: routes with parameters, the modal sign-in page and popups.
/// </summary>
public class MauiNavigationService : INavigationService
{
    /// <summary>
    /// Popups still awaiting closure; HidePopupAsync closes only those in this set, so hiding one
    /// that has already closed does nothing.
    /// </summary>
    private readonly HashSet<Popup> _openPopups = new();

    public Task InitializeAsync() => NavigateToAsync("//HomePage");

    public Task NavigateToAsync(string route, IDictionary<string, object> routeParameters = null)
    {
        return routeParameters == null
            ? Shell.Current.GoToAsync(route)
            : Shell.Current.GoToAsync(route, routeParameters);
    }

    public Task PopAsync() => Shell.Current.GoToAsync("..");

    public Task PushModalAsync(Page page) => Shell.Current.Navigation.PushModalAsync(page);

    public Task PopModalAsync()
    {
        // With an empty modal stack the pop is skipped, so a second close call is harmless.
        return Shell.Current.Navigation.ModalStack.Count > 0 ? Shell.Current.Navigation.PopModalAsync() : Task.CompletedTask;
    }

    public async Task<object> ShowPopupAsync(Popup popup)
    {
        _openPopups.Add(popup);
        try
        {
            return await MainThread.InvokeOnMainThreadAsync(() => Shell.Current.CurrentPage.ShowPopupAsync(popup));
        }
        finally
        {
            // Removing in finally keeps the set accurate even when showing the popup throws.
            _openPopups.Remove(popup);
        }
    }

    public Task HidePopupAsync(Popup popup)
    {
        return popup != null && _openPopups.Contains(popup)
            ? MainThread.InvokeOnMainThreadAsync(() => popup.CloseAsync())
            : Task.CompletedTask;
    }
}
