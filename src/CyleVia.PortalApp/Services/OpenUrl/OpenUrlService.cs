/*
 * Opens a URL with the platform Launcher, and does nothing when the Launcher reports it cannot
 * open it.
 */
namespace CyleVia.PortalApp.Services.OpenUrl;

public class OpenUrlService : IOpenUrlService
{
    public async Task OpenUrl(string url)
    {
        var canOpen = await Launcher.CanOpenAsync(url);

        if (canOpen)
        {
            await Launcher.OpenAsync(url);
        }
    }
}
