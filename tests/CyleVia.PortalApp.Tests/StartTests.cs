using Xunit;

namespace CyleVia.PortalApp.Tests;

[Collection("app")]
public class StartTests(AppFixture app)
{
    [Fact]
    public async Task Start_ShowsHomeTabsAndTheGuestScreens()
    {
        var home = await app.Home();
        Assert.Contains("Tabs: [Home] | New | Account", home);
        Assert.Contains("Our Services", home);

        var account = await app.Run("tab Account");
        Assert.Contains("Register", account);
        Assert.Contains("Login", account);
        await app.Run("answer OK");
        var register = await app.Run("tap Register");
        Assert.DoesNotContain("Tabs:", register);
        Assert.Contains("[Account]", await app.Run("back"));

        var services = await app.Run("tab New");
        Assert.Contains("Log In & Book", services);
        services = await app.Run("tap \"Book as Guest\"");
        Assert.Contains("Pre-Shipment Inspection", services);
        Assert.Contains("Sedex Smeta Audit", services);
    }
}
