/*
 * Account-area tests that drive the running app only through the shared fixture. Each step sends
 * one command string (tab, tap, type, open web, answer) to app.Run or waits with
 * app.Phone.WaitFor, then asserts on the page text that comes back. Server-side state is read or
 * seeded directly through app.Store, and the app's own ISettingService is reached through the
 * Settings helper. The "app" collection shares one fixture across these tests, so each test
 * reaches app.Home() before its first page command. Tests that register or reset use fresh e-mail
 * addresses instead of depending on what an earlier test left in the store.
 */
using System.Net;
using System.Text.RegularExpressions;
using CyleVia.PortalApp.Services.AppEnvironment;
using Microsoft.Extensions.DependencyInjection;
using PortalServer;
using Xunit;

namespace CyleVia.PortalApp.Tests;

/// <summary>Home, sign-in, the Account overview, registering and a forgotten password, run on the device as a user would.</summary>
[Collection("app")]
public class AccountJobsTests(AppFixture app)
{
    /// <summary>The guest on the sign-in page, opened from the Account tab.</summary>
    async Task<string> OpenSignIn()
    {
        // Starting from app.Home() means the Account tab is opened from the same page in every
        // caller.
        await app.Home();
        await app.Run("tab Account");
        return await app.Run("tap Login");
    }

    [Fact]
    public async Task Home_ShowsItsSections_AndATappedTileOpensInTheBrowser()
    {
        // home holds the page text, and every section and tile title must appear somewhere in it.
        var home = await app.Home();
        foreach (var words in new[] { "Our Lab", "About Us", "Office Tour", "Our Services", "Quality Control", "Our Qualifications", "ISO9001" })
        {
            Assert.Contains(words, home);
        }

        // Tiles open in the browser, not in the app, so each tap is checked against the newest
        // entry in app.Phone.Opened ([^1] is the last one).
        await app.Run("tap ISO9001");
        Assert.EndsWith("/en/about-us/our-qualifications", app.Phone.Opened[^1]);
        // A name containing a space is quoted so the command takes it as one label, while ISO9001
        // needs no quotes.
        await app.Run("tap \"Quality Control\"");
        Assert.EndsWith("/en/our-services/quality-control", app.Phone.Opened[^1]);
    }

    [Fact]
    public async Task SignIn_WithEmail_AfterALookAtForgotPassword_ShowsHiName()
    {
        await OpenSignIn();
        // Going to Forgot Password and back with < must return to the sign-in form, shown by its
        // Username or Email field.
        Assert.Contains("Forgot Password", await app.Run("tap \"Forgot Password?\""));
        Assert.Contains("Username or Email", await app.Run("tap <"));
        await app.Run("type \"Username or Email\" demo@example.com");
        await app.Run("type Password Passw0rd!");
        await app.Run("tap \"Log In\"");

        // The greeting appears only after the sign-in request completes, so the test waits for it
        // rather than reading the page right after the tap.
        var account = await app.Phone.WaitFor("Hi, Demo User");
        Assert.Contains("Hi, Demo User", account);
        Assert.Contains("Tabs: Home | New | [Account]", account);
        Assert.True(app.Settings().IsAuthenticated);
        // The typed e-mail, not a user name, is what gets remembered as the last user name.
        Assert.Equal("demo@example.com", app.Settings().LastUserName);
    }

    [Fact]
    public async Task SignIn_ShowsEachFieldsMessage_AndTheServersForAWrongPassword()
    {
        await OpenSignIn();
        await app.Run("type \"Username or Email\" "); // clears the last user name it shows
        // Each message is looked for in the text returned by the step that should raise it: empty
        // fields fail on tapping Log In, and short input fails already while typing.
        Assert.Contains("Username or Email is required.", await app.Run("tap \"Log In\""));
        // "ab" has 2 characters, below the minimum of 4, while "demo" has exactly 4 and passes.
        Assert.Contains("At least 4 characters.", await app.Run("type \"Username or Email\" ab"));
        await app.Run("type \"Username or Email\" demo");
        Assert.Contains("The Password field is required.", await app.Run("tap \"Log In\""));
        // 12345 is 5 characters, one short of 6. wrongpass has 9, so it passes the form and the
        // server's refusal is what the test checks.
        Assert.Contains("At least 6 characters.", await app.Run("type Password 12345"));
        await app.Run("type Password wrongpass");
        await app.Run("tap \"Log In\"");

        Assert.Contains("The user name or password is incorrect.", await app.Phone.WaitFor("incorrect"));
        Assert.False(app.Settings().IsAuthenticated);
    }

    [Fact]
    public async Task SignInOnTheWeb_TheCallbackWithACodeSignsIn()
    {
        await OpenSignIn();
        // The authorize address is cut from the page text after "web ", up to the next whitespace.
        var authorize = Regex.Match(await app.Run("tap \"Log In on the Web\""), @"web (http\S+/connect/authorize\S+)").Groups[1].Value;

        // A made-up code must be refused. The web sign-in is then started again before the real
        // callback is opened.
        Assert.Contains("The code is invalid or expired.", await app.Run("open web http://127.0.0.1:5243/signin-callback?code=nothing"));
        await app.Run("tap \"Log In on the Web\"");

        // The browser's part: the login form is filled in and posted; the server redirects to the callback.
        using var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        // Every hidden input of the login form is kept, HTML-decoded, so the post sends back what
        // the server put there. Then username and password are set.
        var form = Regex.Matches(await browser.GetStringAsync(authorize), @"type=""hidden"" name=""(\w+)"" value=""([^""]*)""")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        form["username"] = "demo";
        form["password"] = "Passw0rd!";
        // The handler has auto-redirect off, so the 302 itself is seen and its Location goes to
        // the app as the callback instead of being followed here.
        var answer = await browser.PostAsync(new Uri(new Uri(authorize), "/connect/authorize"), new FormUrlEncodedContent(form));
        Assert.Equal(HttpStatusCode.Redirect, answer.StatusCode);

        await app.Run($"open web {answer.Headers.Location}");
        Assert.Contains("Hi, Demo User", await app.Phone.WaitFor("Hi, Demo User"));
    }

    [Fact]
    public async Task Account_GuestAndSignedIn_SignOutAsksFirst()
    {
        await OpenSignIn();
        // X closes sign-in. The guest then gets a notice that must be answered before the Account
        // page can be checked.
        await app.Run("tap X");
        var guest = await app.Answer("You are not logged in yet, please log in.", "OK");
        Assert.Contains("Register", guest);
        Assert.Contains("Login", guest);
        Assert.DoesNotContain("Logout", guest);

        await app.Home(signedIn: true);
        var account = await app.Run("tab Account");
        // Line endings are normalized to \n, so "De\n", which must end a line, matches whatever
        // endings the page text uses.
        foreach (var words in new[] { "De\n", "Hi, Demo User", "My Profile", "Change Password", "Logout", "Delete Account", "About" })
        {
            Assert.Contains(words, account.ReplaceLineEndings("\n"));
        }

        // The first Logout is answered No and must leave the greeting. The second is answered Yes
        // and must sign out.
        await app.Run("tap Logout");
        Assert.Contains("Hi, Demo User", await app.Answer("Are you sure you want to logout?", "No"));
        await app.Run("tap Logout");
        var signedOut = await app.Answer("Are you sure you want to logout?", "Yes");
        Assert.Contains("Login", signedOut);
        Assert.DoesNotContain("Hi,", signedOut);
        Assert.False(app.Settings().IsAuthenticated);
    }

    [Fact]
    public async Task Register_ValidatesEachField_ThenTheNewAccountSignsIn()
    {
        // The "r" prefix plus the Guid's hex digits is cut to 12 characters (for example
        // r3f9a0c1d2e4), then @example.com is added, so a rerun is unlikely to hit an address
        // already stored.
        var email = $"r{Guid.NewGuid():N}"[..12] + "@example.com";
        await app.Home();
        await app.Run("tab Account");
        await app.Run("tap Register");
        // Fields are filled one at a time, and each tap must show the message for the first field
        // still missing.
        Assert.Contains("Contact Name is required.", await app.Run("tap \"Create My Account\""));
        await app.Run("type \"Contact Name\" Robin Roe");
        Assert.Contains("Company Name is required.", await app.Run("tap \"Create My Account\""));
        await app.Run("type \"Company Name\" Roe Imports");
        Assert.Contains("Work Email is required.", await app.Run("tap \"Create My Account\""));
        // robin@ has nothing after the @, so the e-mail check fails as it is typed.
        Assert.Contains("Work Email is invalid.", await app.Run("type \"Work Email\" robin@"));
        await app.Run("type \"Work Email\" demo@example.com");
        Assert.Contains("Password is invalid.", await app.Run("tap \"Create My Account\""));
        // abcd has 4 characters, below the 6 required.
        Assert.Contains("At least 6 characters.", await app.Run("type Password abcd"));
        await app.Run("type Password Secret123");

        await app.Run("tap \"Fill in more\"");
        await app.Run("tap \"Your Product\"");
        await app.Run("tap Softline");
        await app.Run("tap Hardline");
        // Softline is tapped before Hardline, but the saved text lists Hardline Products first, so
        // the order shown does not follow the order of the taps.
        Assert.Contains("Your Product: Hardline Products,Softline Products", await app.Run("tap Save"));

        await app.Run("tap \"Create My Account\"");
        await app.Answer("This e-mail is already registered.", "OK");
        await app.Run($"type \"Work Email\" {email}");
        await app.Run("tap \"Create My Account\"");
        Assert.Contains("Thanks for signing up", await app.Phone.WaitFor("Thanks for signing up"));
        Assert.Equal("Roe Imports", app.Store.Account(email).S("companyName"));

        Assert.Contains("Login", await app.Run("tap Close"));
        // The new account must sign in with the password chosen on the form.
        Assert.Contains("Hi, Robin Roe", await app.SignIn(email, "Secret123"));
        await app.Home();
    }

    [Fact]
    public async Task ForgotPassword_NewCaptchaAfterAFailure_ThenTheNewPasswordIsSent()
    {
        // The account is put straight into the store, so only the reset flow runs through the app.
        var email = app.NewAccount();
        await OpenSignIn();
        var page = await app.Run("tap \"Forgot Password?\"");
        // The captcha is an image, and the page text gives only its source type.
        Assert.Contains("(image Microsoft.Maui.Controls.StreamImageSource)", page);
        Assert.Contains("Your Email is required.", await app.Run("tap Next"));
        await app.Run($"type \"Your Email\" {email}");
        await app.Run("type \"Validation Code\" x");

        Assert.Contains("The verification code is incorrect.", await app.Run("tap Next"));
        Assert.Single(app.Store.Captchas); // the try used up the old one
        // The code typed now is the Value of the only captcha left in the store.
        await app.Run($"type \"Validation Code\" {app.Store.Captchas.Single().Value}");

        Assert.Contains($"An email to reset your password has been sent to {email}.", await app.Run("tap Next"));
        // The reset mail must go to the account and contain the password the store holds for it
        // after the reset.
        Assert.Contains(app.Store.Outbox, mail => mail.To == email && mail.Body.Contains(app.Store.Account(email).S("password")));
        Assert.Contains("Username or Email", await app.Run("tap Back"));
    }

    [Fact]
    public async Task ForgotPassword_StopsAfterTooManyTries()
    {
        var email = app.NewAccount();
        await OpenSignIn();
        await app.Run("tap \"Forgot Password?\"");
        await app.Run($"type \"Your Email\" {email}");
        var page = "";
        // Six wrong codes in a row. After the last one, Next must be shown as disabled.
        for (var i = 0; i < 6; i++)
        {
            await app.Run("type \"Validation Code\" x");
            page = await app.Run("tap Next");
        }

        Assert.Contains("Next (disabled)", page);
    }
}

/// <summary>Steps the account tests share.</summary>
static class AccountSteps
{
    /// <summary>
    /// Resolves the ISettingService from the app's own service provider, so assertions read what
    /// the app itself uses.
    /// </summary>
    public static ISettingService Settings(this AppFixture app) => app.Phone.Services.GetRequiredService<ISettingService>();

    /// <summary>Waits for the dialog that shows the words and answers it.</summary>
    public static async Task<string> Answer(this AppFixture app, string words, string answer)
    {
        // Waiting first lets a dialog raised after background work appear before the answer is
        // sent. The text returned is the page after answering.
        Assert.Contains(words, await app.Phone.WaitFor(words));
        return await app.Run("answer " + answer);
    }

    /// <summary>A new account on the server, as if registered earlier; gives its e-mail.</summary>
    public static string NewAccount(this AppFixture app, string password = "Secret123")
    {
        var email = $"u{Guid.NewGuid():N}"[..12] + "@example.com";
        // The part before @ goes first to app.Store.NewAccount, followed by the e-mail and the
        // password.
        app.Store.NewAccount(email.Split('@')[0], email, password, "Pat Lee", "Lee Trading", -1);
        return email;
    }
}
