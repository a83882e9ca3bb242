namespace CyleVia.PortalApp.Helper;

public static class CommonHelper
{
    /// <summary>
    /// Opens the address in the browser; a blank address does nothing.
    /// </summary>
    public static async Task GoUri(object uri)
    {
        var address = uri?.ToString();
        if (!string.IsNullOrWhiteSpace(address))
        {
            await Browser.Default.OpenAsync(address, BrowserLaunchMode.SystemPreferred);
        }
    }

    /// <summary>
    /// Asks the user on the page in front and returns the text of the chosen button.
    /// </summary>
    public static Task<string> ActionSheet(string title, string cancel, string destruction, params string[] buttons)
    {
        var page = Shell.Current?.CurrentPage ?? Application.Current.Windows[0].Page;
        return page.DisplayActionSheet(title, cancel, destruction, buttons);
    }
}
