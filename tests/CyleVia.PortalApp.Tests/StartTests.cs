/*
 * Drives the booted app through its text screen: the start tabs, guest screens and pushed pages. A
 * second test resolves every page and popup type from the container.
 */
using Xunit;

namespace CyleVia.PortalApp.Tests;

[Collection("app")]
public class StartTests(AppFixture app)
{
    [Fact]
    public async Task Start_ShowsHomeTabsAndTheGuestScreens()
    {
        var home = await app.Home();
        // The bracketed tab is the selected one.
        Assert.Contains("Tabs: [Home] | New | Account", home);
        Assert.Contains("Our Services", home);

        var account = await app.Run("tab Account");
        Assert.Contains("Register", account);
        Assert.Contains("Login", account);
        await app.Run("answer OK");
        var register = await app.Run("tap Register");
        // Register is pushed as a page outside the tab bar, so no tab line is drawn.
        Assert.DoesNotContain("Tabs:", register);
        Assert.Contains("[Account]", await app.Run("back"));

        var services = await app.Run("tab New");
        Assert.Contains("Log In & Book", services);
        services = await app.Run("tap \"Book as Guest\"");
        Assert.Contains("Pre-Shipment Inspection", services);
        Assert.Contains("Sedex Smeta Audit", services);
    }
}

[Collection("app")]
public class RegistrationTests(AppFixture app)
{
    [Fact]
    public async Task EveryRegisteredPageAndPopup_ResolvesAndBuildsItsTree()
    {
        // Concrete, non-generic Page and Popup types under the Views namespaces, except the Base
        // namespace and the two types named in the second filter.
        var views = typeof(MauiProgram).Assembly.GetTypes()
            .Where(t => !t.IsAbstract && !t.IsGenericTypeDefinition && t.Namespace?.StartsWith("CyleVia.PortalApp.Views") == true && t.Namespace != "CyleVia.PortalApp.Views.Base"
                && (typeof(Page).IsAssignableFrom(t) || typeof(CommunityToolkit.Maui.Views.Popup).IsAssignableFrom(t)))
            .Where(t => t.Name is not ("ResultView" or "EmailPage"));
        // Resolution runs on the app's loop because constructing views builds UI trees.
        var built = await app.Phone.Loop.Invoke(() => views.Select(t => app.Phone.Services.GetService(t)).ToList());
        // Any failure lists the names of the types that did not resolve.
        Assert.Empty(views.Zip(built).Where(p => p.Second == null).Select(p => p.First.Name));
        // A floor on the count, so the test cannot pass just because the filter found almost
        // nothing.
        Assert.True(built.Count >= 30, $"only {built.Count} views");
    }
}
