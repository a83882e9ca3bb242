using CommunityToolkit.Maui.Views;

namespace CyleVia.PortalApp.Services.Navigation;

public interface INavigationService
{
    Task InitializeAsync();

    Task NavigateToAsync(string route, IDictionary<string, object> routeParameters = null);

    Task PopAsync();

    Task PushModalAsync(Page page);

    Task PopModalAsync();

    /// <summary>
    /// Shows the popup over the current page; the task completes when the popup closes.
    /// </summary>
    Task<object> ShowPopupAsync(Popup popup);

    Task HidePopupAsync(Popup popup);
}
