/*
 * Drives the pages under the Account tab through the shared app fixture. Each step is a text
 * command to the device, and the test asserts on the screen text that comes back and on the server
 * store's records. Most tests create a fresh account with NewAccount and sign in with it. They
 * call Home in a finally block, so the single app in the "app" collection is back on the Home tab
 * even when an assert fails. Alerts are handled with Answer, which is given the alert text and the
 * button to press.
 */
using CyleVia.PortalApp.Services.AppEnvironment;
using Microsoft.Extensions.DependencyInjection;
using PortalServer;
using Xunit;

namespace CyleVia.PortalApp.Tests;

/// <summary>The pages the Account tab opens, session expiry and UseMocks, run on the device as a user would.</summary>
[Collection("app")]
public class AccountPagesTests(AppFixture app)
{
    [Fact]
    public async Task Profile_LoadsValidatesSaves_AndShowsTheSavedValues()
    {
        // NewAccount returns the new account's e-mail, which the profile assertions below expect
        // to see.
        var email = app.NewAccount();
        await app.Home();
        await app.SignIn(email, "Secret123");
        try
        {
            var profile = await app.Run("tap \"My Profile\"");
            Assert.Contains("Contact Name: Pat Lee", profile);
            Assert.Contains($"E-mail: {email}", profile);
            Assert.Contains("Company Name: Lee Trading", profile);
            // The new account has no title, shown as -NULL-. That is also a picker entry, and
            // picking it later counts as no choice.
            Assert.Contains("Title: -NULL-", profile);

            // Nothing follows the quoted label, so the field is cleared and its required message
            // shows.
            Assert.Contains("Contact Name is required.", await app.Run("type \"Contact Name\" "));
            Assert.Contains("Email is invalid.", await app.Run("type E-mail pat@"));
            await app.Run("pick Title Mr.");
            Assert.Contains("Title is required.", await app.Run("pick Title -NULL-"));
            // The fields are still invalid here, and Save shows no alert on the screen it returns.
            Assert.DoesNotContain("Alert", await app.Run("tap Save"));

            // These edits stay in the form through the refused save below and are written once the
            // account's own e-mail is typed back.
            await app.Run("type \"Contact Name\" Pat Lee-Wong");
            await app.Run("type E-mail demo@example.com");
            await app.Run("pick Title Ms.");
            await app.Run("type Mobile 555 0199");
            await app.Run("tap Save");
            // The e-mail belongs to another account, so the server refuses the whole save.
            await app.Answer("This e-mail is used by another account.", "OK");
            await app.Run($"type E-mail {email}");
            await app.Run("tap Save");
            // The greeting check matches both the old and the new contact name, because the new
            // one starts with the old.
            Assert.Contains("Hi, Pat Lee", await app.Answer("Your profile has been saved.", "ok"));

            // Reopening the page reads the values back, so these assertions check what was stored
            // and not just what was typed.
            profile = await app.Run("tap \"My Profile\"");
            Assert.Contains("Contact Name: Pat Lee-Wong", profile);
            Assert.Contains("Title: Ms.", profile);
            Assert.Contains("Mobile: 555 0199", profile);
        }
        finally
        {
            await app.Home();
        }
    }

    [Fact]
    public async Task ChangePassword_ChecksTheConfirmationAndTheCurrent_ThenTheNewOneSignsIn()
    {
        var email = app.NewAccount();
        await app.Home();
        await app.SignIn(email, "Secret123");
        try
        {
            await app.Run("tap \"Change Password\"");
            // With nothing typed, Save stops at the field check before any request is made.
            Assert.Contains("Current Password is invalid.", await app.Run("tap Save"));
            await app.Run("type \"Current Password\" Wrong123");
            await app.Run("type \"New Password\" Better456");
            await app.Run("type \"Confirm New Password\" Better457");
            await app.Run("tap Save");
            // The mismatched confirmation is caught before the current password is checked.
            await app.Answer("Confirmed password does not math.", "ok");
            await app.Run("type \"Confirm New Password\" Better456");
            await app.Run("tap Save");
            // The confirmation now matches, so the wrong current password gets as far as the
            // server and is refused there.
            await app.Answer("The current password is incorrect.", "OK");
            await app.Run("type \"Current Password\" Secret123");
            await app.Run("tap Save");
            await app.Answer("Your password has been changed.", "ok");

            await app.Home();
            // Signing in with the new password after signing out proves the change was stored.
            Assert.Contains("Hi, Pat Lee", await app.SignIn(email, "Better456"));
        }
        finally
        {
            await app.Home();
        }
    }

    [Fact]
    public async Task ContactUs_ShowsTheAccountManager_AndSendsAMessage()
    {
        // Uses the seeded customer, so no try/finally is needed; the next test's Home resets the
        // app.
        await app.Home(signedIn: true);
        await app.Run("tab Account");
        var page = await app.Run("tap \"Contact Us\"");
        Assert.Contains("Grace Lin", page);
        Assert.Contains("(image http://127.0.0.1:5243/files/staff/501.png)", page);
        await app.Run("tap grace.lin@portal.example");
        // Tapping the address opens a mailto link, which the device records in Phone.Opened; [^1]
        // is the last thing opened.
        Assert.StartsWith("mailto:to grace.lin@portal.example:", app.Phone.Opened[^1]);

        await app.Run("tap Submit");
        await app.Answer("Please input message!", "OK");
        await app.Run("type Message Please call me about my next booking.");
        await app.Run("tap Submit");
        // Only the Yes answer sends the message, and it then lands in the store's Outbox with the
        // typed body.
        Assert.Contains("Thank you, your message has been submitted.", await app.Answer("Are you sure to submit?", "Yes"));
        Assert.Contains(app.Store.Outbox, mail => mail.To == "grace.lin@portal.example" && mail.Body == "Please call me about my next booking.");
        // Close returns to the form with its Message field again.
        Assert.Contains("Message: ", await app.Run("tap Close"));
    }

    [Fact]
    public async Task DeleteAccount_NeedsAReasonAndAConfirmation()
    {
        var email = app.NewAccount();
        await app.Home();
        await app.SignIn(email, "Secret123");
        try
        {
            await app.Run("tap \"Delete Account\"");
            await app.Run("tap \"Delete My Account\"");
            await app.Answer("Please input message!", "OK");
            // The reason goes into the field labelled Why.
            await app.Run("type Why I no longer import goods.");
            await app.Run("tap \"Delete My Account\"");
            // Answering No keeps the page open and leaves the account's isDeleted at 0.
            Assert.Contains("Delete My Account", await app.Answer("Are you sure to delete your account?", "No"));
            Assert.Equal(0, app.Store.Accounts.Single(a => a.S("email") == email).I("isDeleted"));

            await app.Run("tap \"Delete My Account\"");
            Assert.Contains("Your request to delete the account has been submitted.", await app.Answer("Are you sure to delete your account?", "Yes"));
            // After Yes, looking the account up by e-mail no longer returns it.
            Assert.Null(app.Store.Account(email));
        }
        finally
        {
            await app.Home();
        }
    }

    [Fact]
    public async Task AboutAndAppInfo_ShowTheVersionTheReleaseNotesAndTheLinks()
    {
        await app.Home();
        await app.Run("tab Account");
        await app.Run("tap About");
        Assert.Contains("2.2.3 (Build 1)", await app.Run("tap Version"));
        await app.Run("tap Website");
        Assert.StartsWith("https://www.", app.Phone.Opened[^1]);

        Assert.Contains("is the biggest product inspection company", await app.Run("tap \"App Info\""));
        var notes = await app.Run("tap \"Release Notes\"");
        Assert.Contains("Version 2.0.0", notes);
        Assert.Contains("1. Add Guest-Booking business", notes);
    }

    [Fact]
    public async Task SessionExpiry_A401ClearsTheToken_AndAsksToSignInAgain()
    {
        var email = app.NewAccount();
        await app.Home();
        await app.SignIn(email, "Secret123");
        // The token stays in the app's settings, so the next call that needs it gets a 401.
        app.Store.Account(email)["isDeleted"] = 1; // the server no longer takes the token
        try
        {
            // Opening the profile makes that call. The 401 brings up the sign-in alert and clears
            // the stored token, which IsAuthenticated then reports.
            await app.Run("tap \"My Profile\"");
            await app.Answer("You are not logged in yet, please log in.", "OK");
            Assert.False(app.Settings().IsAuthenticated);
        }
        finally
        {
            // IsAuthenticated is already false, so Home skips its own sign-out. The explicit
            // Logout here brings the Account tab back to the guest layout.
            await app.Home();
            await app.Run("tab Account");
            await app.Run("tap Logout");
            await app.Run("answer yes");
        }
    }

    /// <summary>
    /// UseMocks is read once, from the embedded appsettings.json, and handed to
    /// AppEnvironmentService.UpdateDependencies; the test makes the same call on the running app.
    /// </summary>
    [Fact]
    public async Task UseMocks_TheUserScreensRunOnUserMockService()
    {
        await app.Home(signedIn: true);
        await app.Run("tab Account");
        var environment = app.Phone.Services.GetRequiredService<IAppEnvironmentService>();
        // The running app is switched to its mock services, the same call the app makes when it
        // reads UseMocks at start.
        environment.UpdateDependencies(true);
        try
        {
            await app.Run("tap \"Change Password\"");
            await app.Answer("Data is empty", "OK");
            await app.Run("type \"Current Password\" Passw0rd!");
            await app.Run("type \"New Password\" Better456");
            await app.Run("type \"Confirm New Password\" Better456");
            await app.Run("tap Save");
            await app.Answer("Save failed", "OK");
            // The store still holds the seeded password, so the failed save did not change it on
            // the server.
            Assert.Equal("Passw0rd!", app.Store.Account("demo").S("password"));
        }
        finally
        {
            // Switching back in finally means later tests run against the real services again.
            environment.UpdateDependencies(false);
        }
    }
}
