using System.Net;
using System.Text.RegularExpressions;
using Microsoft.Extensions.DependencyInjection;
using PortalServer;
using CyleVia.PortalApp.Services.AppEnvironment;
using Xunit;

namespace CyleVia.PortalApp.Tests;

/// <summary>Start, Home, sign-in and the jobs on the Account tab, run on the device as a user would.</summary>
[Collection("app")]
public class AccountJobsTests(AppFixture app)
{
    ISettingService Settings => app.Phone.Services.GetRequiredService<ISettingService>();

    /// <summary>Waits for the dialog that shows the words and answers it.</summary>
    async Task<string> Answer(string words, string answer)
    {
        Assert.Contains(words, await app.Phone.WaitFor(words));
        return await app.Run("answer " + answer);
    }

    /// <summary>A new account on the server, as if registered earlier; gives its e-mail.</summary>
    string NewAccount(string password = "Secret123")
    {
        var email = $"u{Guid.NewGuid():N}"[..12] + "@example.com";
        app.Store.NewAccount(email.Split('@')[0], email, password, "Pat Lee", "Lee Trading", -1);
        return email;
    }

    /// <summary>The guest on the sign-in page, opened from the Account tab.</summary>
    async Task<string> OpenSignIn()
    {
        await app.Home();
        await app.Run("tab Account");
        return await app.Run("tap Login");
    }

    [Fact]
    public async Task Home_ShowsItsSections_AndATappedTileOpensInTheBrowser()
    {
        var home = await app.Home();
        foreach (var words in new[] { "Our Lab", "About Us", "Office Tour", "Our Services", "Quality Control", "Our Qualifications", "ISO9001" })
        {
            Assert.Contains(words, home);
        }

        Assert.Empty(global::PlayStore.Store.StartedFlows);
        await app.Run("tap ISO9001");
        Assert.Equal("https://www.v-trust.example/en/about-us/our-qualifications", app.Phone.Opened[^1]);
        await app.Run("tap \"Quality Control\"");
        Assert.Equal("https://www.v-trust.example/en/our-services/quality-control", app.Phone.Opened[^1]);
    }

    [Fact]
    public async Task SignIn_WithEmail_AfterALookAtForgotPassword_ShowsHiName()
    {
        await OpenSignIn();
        Assert.Contains("Forgot Password", await app.Run("tap \"Forgot Password?\""));
        Assert.Contains("Username or Email", await app.Run("tap <"));
        await app.Run("type \"Username or Email\" demo@example.com");
        await app.Run("type Password Passw0rd!");
        await app.Run("tap \"Log In\"");

        var account = await app.Phone.WaitFor("Hi, Demo User");
        Assert.Contains("Hi, Demo User", account);
        Assert.Contains("Tabs: Home | New | [Account]", account);
        Assert.True(Settings.IsAuthenticated);
        Assert.Equal("demo@example.com", Settings.LastUserName);
    }

    [Fact]
    public async Task SignIn_ShowsEachFieldsMessage_AndTheServersForAWrongPassword()
    {
        await OpenSignIn();
        await app.Run("type \"Username or Email\" "); // clears the last user name it shows
        Assert.Contains("Username or Email is required.", await app.Run("tap \"Log In\""));
        Assert.Contains("At least 4 characters.", await app.Run("type \"Username or Email\" ab"));
        await app.Run("type \"Username or Email\" demo");
        Assert.Contains("The Password field is required.", await app.Run("tap \"Log In\""));
        Assert.Contains("At least 6 characters.", await app.Run("type Password 12345"));
        await app.Run("type Password wrongpass");
        await app.Run("tap \"Log In\"");

        Assert.Contains("The user name or password is incorrect.", await app.Phone.WaitFor("incorrect"));
        Assert.False(Settings.IsAuthenticated);
    }

    [Fact]
    public async Task SignInOnTheWeb_TheCallbackWithACodeSignsIn()
    {
        await OpenSignIn();
        var authorize = Regex.Match(await app.Run("tap \"Log In on the Web\""), @"web (http\S+/connect/authorize\S+)").Groups[1].Value;

        Assert.Contains("The code is invalid or expired.", await app.Run("open web http://127.0.0.1:5243/signin-callback?code=nothing"));
        await app.Run("tap \"Log In on the Web\"");

        // The browser's part: the login form is filled in and posted; the server redirects to the callback.
        using var browser = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
        var form = Regex.Matches(await browser.GetStringAsync(authorize), @"type=""hidden"" name=""(\w+)"" value=""([^""]*)""")
            .ToDictionary(m => m.Groups[1].Value, m => WebUtility.HtmlDecode(m.Groups[2].Value));
        form["username"] = "demo";
        form["password"] = "Passw0rd!";
        var answer = await browser.PostAsync(new Uri(new Uri(authorize), "/connect/authorize"), new FormUrlEncodedContent(form));
        Assert.Equal(HttpStatusCode.Redirect, answer.StatusCode);

        await app.Run($"open web {answer.Headers.Location}");
        Assert.Contains("Hi, Demo User", await app.Phone.WaitFor("Hi, Demo User"));
    }

    [Fact]
    public async Task Account_GuestAndSignedIn_SignOutAsksFirst()
    {
        await OpenSignIn();
        await app.Run("tap X");
        var guest = await Answer("You are not logged in yet, please log in.", "OK");
        Assert.Contains("Register", guest);
        Assert.Contains("Login", guest);
        Assert.DoesNotContain("Logout", guest);

        await app.Home(signedIn: true);
        var account = await app.Run("tab Account");
        foreach (var words in new[] { "De\n", "Hi, Demo User", "My Profile", "Change Password", "Logout", "Delete Account", "About" })
        {
            Assert.Contains(words, account.ReplaceLineEndings("\n"));
        }

        await app.Run("tap Logout");
        Assert.Contains("Hi, Demo User", await Answer("Are you sure you want to logout?", "No"));
        await app.Run("tap Logout");
        var signedOut = await Answer("Are you sure you want to logout?", "Yes");
        Assert.Contains("Login", signedOut);
        Assert.DoesNotContain("Hi,", signedOut);
        Assert.False(Settings.IsAuthenticated);
    }

    [Fact]
    public async Task Register_ValidatesEachField_ThenTheNewAccountSignsIn()
    {
        var email = $"r{Guid.NewGuid():N}"[..12] + "@example.com";
        await app.Home();
        await app.Run("tab Account");
        await app.Run("tap Register");
        Assert.Contains("Contact Name is required.", await app.Run("tap \"Create My Account\""));
        await app.Run("type \"Contact Name\" Robin Roe");
        Assert.Contains("Company Name is required.", await app.Run("tap \"Create My Account\""));
        await app.Run("type \"Company Name\" Roe Imports");
        Assert.Contains("Work Email is required.", await app.Run("tap \"Create My Account\""));
        Assert.Contains("Work Email is invalid.", await app.Run("type \"Work Email\" robin@"));
        await app.Run("type \"Work Email\" demo@example.com");
        Assert.Contains("Password is invalid.", await app.Run("tap \"Create My Account\""));
        Assert.Contains("At least 6 characters.", await app.Run("type Password abcd"));
        await app.Run("type Password Secret123");

        await app.Run("tap \"Fill in more\"");
        await app.Run("tap \"Your Product\"");
        await app.Run("tap Softline");
        await app.Run("tap Hardline");
        Assert.Contains("Your Product: Hardline Products,Softline Products", await app.Run("tap Save"));

        await app.Run("tap \"Create My Account\"");
        await Answer("This e-mail is already registered.", "OK");
        await app.Run($"type \"Work Email\" {email}");
        await app.Run("tap \"Create My Account\"");
        Assert.Contains("Thanks for signing up with V-Trust!", await app.Phone.WaitFor("Thanks for signing up"));
        Assert.Equal("Roe Imports", app.Store.Account(email).S("companyName"));

        Assert.Contains("Login", await app.Run("tap Close"));
        Assert.Contains("Hi, Robin Roe", await app.SignIn(email, "Secret123"));
        await app.Home();
    }

    [Fact]
    public async Task ForgotPassword_NewCaptchaAfterAFailure_ThenTheNewPasswordIsSent()
    {
        var email = NewAccount();
        await OpenSignIn();
        var page = await app.Run("tap \"Forgot Password?\"");
        Assert.Contains("(image Microsoft.Maui.Controls.StreamImageSource)", page);
        Assert.Contains("Your Email is required.", await app.Run("tap Next"));
        await app.Run($"type \"Your Email\" {email}");
        await app.Run("type \"Validation Code\" x");

        Assert.Contains("The verification code is incorrect.", await app.Run("tap Next"));
        Assert.Single(app.Store.Captchas); // the try used up the old one
        await app.Run($"type \"Validation Code\" {app.Store.Captchas.Single().Value}");

        Assert.Contains($"An email to reset your password has been sent to {email}.", await app.Run("tap Next"));
        Assert.Contains(app.Store.Outbox, mail => mail.To == email && mail.Body.Contains(app.Store.Account(email).S("password")));
        Assert.Contains("Username or Email", await app.Run("tap Back"));
    }

    [Fact]
    public async Task ForgotPassword_StopsAfterTooManyTries()
    {
        var email = NewAccount();
        await OpenSignIn();
        await app.Run("tap \"Forgot Password?\"");
        await app.Run($"type \"Your Email\" {email}");
        var page = "";
        for (var i = 0; i < 6; i++)
        {
            await app.Run("type \"Validation Code\" x");
            page = await app.Run("tap Next");
        }

        Assert.Contains("Next (disabled)", page);
    }

    [Fact]
    public async Task Profile_LoadsValidatesSaves_AndShowsTheSavedValues()
    {
        var email = NewAccount();
        await app.Home();
        await app.SignIn(email, "Secret123");
        try
        {
            var profile = await app.Run("tap \"My Profile\"");
            Assert.Contains("Contact Name: Pat Lee", profile);
            Assert.Contains($"E-mail: {email}", profile);
            Assert.Contains("Company Name: Lee Trading", profile);
            Assert.Contains("Title: -NULL-", profile);

            Assert.Contains("Contact Name is required.", await app.Run("type \"Contact Name\" "));
            Assert.Contains("Email is invalid.", await app.Run("type E-mail pat@"));
            await app.Run("pick Title Mr.");
            Assert.Contains("Title is required.", await app.Run("pick Title -NULL-"));
            Assert.DoesNotContain("Alert", await app.Run("tap Save"));

            await app.Run("type \"Contact Name\" Pat Lee-Wong");
            await app.Run("type E-mail demo@example.com");
            await app.Run("pick Title Ms.");
            await app.Run("type Mobile 555 0199");
            await app.Run("tap Save");
            await Answer("This e-mail is used by another account.", "OK");
            await app.Run($"type E-mail {email}");
            await app.Run("tap Save");
            Assert.Contains("Hi, Pat Lee", await Answer("Your profile has been saved.", "ok"));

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
        var email = NewAccount();
        await app.Home();
        await app.SignIn(email, "Secret123");
        try
        {
            await app.Run("tap \"Change Password\"");
            Assert.Contains("Current Password is invalid.", await app.Run("tap Save"));
            await app.Run("type \"Current Password\" Wrong123");
            await app.Run("type \"New Password\" Better456");
            await app.Run("type \"Confirm New Password\" Better457");
            await app.Run("tap Save");
            await Answer("Confirmed password does not math.", "ok");
            await app.Run("type \"Confirm New Password\" Better456");
            await app.Run("tap Save");
            await Answer("The current password is incorrect.", "OK");
            await app.Run("type \"Current Password\" Secret123");
            await app.Run("tap Save");
            await Answer("Your password has been changed.", "ok");

            await app.Home();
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
        await app.Home(signedIn: true);
        await app.Run("tab Account");
        var page = await app.Run("tap \"Contact Us\"");
        Assert.Contains("Grace Lin", page);
        Assert.Contains("(image http://127.0.0.1:5243/files/staff/501.png)", page);
        await app.Run("tap grace.lin@portal.example");
        Assert.StartsWith("mailto:to grace.lin@portal.example:", app.Phone.Opened[^1]);

        await app.Run("tap Submit");
        await Answer("Please input message!", "OK");
        await app.Run("type Message Please call me about my next booking.");
        await app.Run("tap Submit");
        Assert.Contains("Thank you, your message has been submitted.", await Answer("Are you sure to submit?", "Yes"));
        Assert.Contains(app.Store.Outbox, mail => mail.To == "grace.lin@portal.example" && mail.Body == "Please call me about my next booking.");
        Assert.Contains("Message: ", await app.Run("tap Close"));
    }

    [Fact]
    public async Task DeleteAccount_NeedsAReasonAndAConfirmation()
    {
        var email = NewAccount();
        await app.Home();
        await app.SignIn(email, "Secret123");
        try
        {
            await app.Run("tap \"Delete Account\"");
            await app.Run("tap \"Delete My Account\"");
            await Answer("Please input message!", "OK");
            await app.Run("type Why I no longer import goods.");
            await app.Run("tap \"Delete My Account\"");
            Assert.Contains("Delete My Account", await Answer("Are you sure to delete your account?", "No"));
            Assert.Equal(0, app.Store.Accounts.Single(a => a.S("email") == email).I("isDeleted"));

            await app.Run("tap \"Delete My Account\"");
            Assert.Contains("Your request to delete the account has been submitted.", await Answer("Are you sure to delete your account?", "Yes"));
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
        Assert.Equal("https://www.v-trust.example/", app.Phone.Opened[^1]);

        Assert.Contains("V-Trust is the biggest product inspection company", await app.Run("tap \"App Info\""));
        var notes = await app.Run("tap \"Release Notes\"");
        Assert.Contains("Version 2.0.0", notes);
        Assert.Contains("1. Add Guest-Booking business", notes);
    }

    [Fact]
    public async Task SessionExpiry_A401ClearsTheToken_AndAsksToSignInAgain()
    {
        var email = NewAccount();
        await app.Home();
        await app.SignIn(email, "Secret123");
        app.Store.Account(email)["isDeleted"] = 1; // the server no longer takes the token
        try
        {
            await app.Run("tap \"My Profile\"");
            await Answer("You are not logged in yet, please log in.", "OK");
            Assert.False(Settings.IsAuthenticated);
        }
        finally
        {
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
        environment.UpdateDependencies(true);
        try
        {
            await app.Run("tap \"Change Password\"");
            await Answer("Data is empty", "OK");
            await app.Run("type \"Current Password\" Passw0rd!");
            await app.Run("type \"New Password\" Better456");
            await app.Run("type \"Confirm New Password\" Better456");
            await app.Run("tap Save");
            await Answer("Save failed", "OK");
            Assert.Equal("Passw0rd!", app.Store.Account("demo").S("password"));
        }
        finally
        {
            environment.UpdateDependencies(false);
        }
    }
}
