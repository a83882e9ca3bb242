using CommunityToolkit.Maui.Views;
using Device;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using PortalServer;
using Xunit;

namespace CyleVia.PortalApp.Tests;

/// <summary>
/// The server stand-in on loopback and the app started on the device stand-in, as the start command
/// runs them; one of each for the whole test run (the app is a process-wide singleton, as on a phone).
/// </summary>
public sealed class AppFixture : IAsyncLifetime
{
    WebApplication server;

    public Phone Phone { get; private set; }

    public Store Store => server.Services.GetRequiredService<Store>();

    public async Task InitializeAsync()
    {
        server = await PortalServerApp.StartAsync();
        var data = Path.Combine(Path.GetTempPath(), "portal-device-" + Guid.NewGuid().ToString("N"));
        Phone = await Phone.Start(data);
    }

    public async Task DisposeAsync() => await server.DisposeAsync();

    /// <summary>Runs a device command and gives the screen.</summary>
    public Task<string> Run(string command) => Phone.Run(command);

    /// <summary>
    /// Back to the Home tab with nothing open, signed out, or signed in as the seeded customer.
    /// </summary>
    public async Task<string> Home(bool signedIn = false)
    {
        await Phone.Loop.Invoke(async () =>
        {
            while (Phone.Dialog != null)
            {
                Phone.Answer("no");
            }

            var shell = (Shell)Phone.Window.Page;
            // One at a time, as the user closes them: each page under the top one appears again first.
            while (shell.Navigation.ModalStack.Count > 0)
            {
                await shell.Navigation.PopModalAsync();
            }

            await shell.Navigation.PopToRootAsync();
            foreach (var popup in PopupPage.Shown.ToList())
            {
                await popup.Popup.CloseAsync();
            }

            await shell.GoToAsync("//HomePage");
        });

        // Closing the sign-in page reloads the Account tab, which may alert a guest.
        await Phone.Loop.Settle();
        while (Phone.Dialog != null)
        {
            await Run("answer no");
        }

        var settings = Phone.Services.GetRequiredService<Services.AppEnvironment.ISettingService>();
        if (settings.IsAuthenticated != signedIn)
        {
            if (signedIn)
            {
                await SignIn();
            }
            else
            {
                // Signs out as a user does, so the Account tab shows the guest layout again.
                await Run("tab Account");
                await Run("tap Logout");
                await Run("answer yes");
            }
        }

        return await Run("tab Home");
    }

    /// <summary>Signs in from the Account tab as a user would.</summary>
    public async Task<string> SignIn(string user = "demo", string password = "Passw0rd!")
    {
        await Run("tab Account");
        await Run("tap Login");
        await Run($"type \"Username or Email\" {user}");
        await Run($"type Password {password}");
        await Run("tap \"Log In\"");
        return await Phone.WaitFor("Hi,");
    }
}

[CollectionDefinition("app")]
public class AppCollection : ICollectionFixture<AppFixture>
{
}
