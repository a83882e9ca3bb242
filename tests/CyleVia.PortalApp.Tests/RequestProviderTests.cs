/*
 * Tests the app's request provider and setting service against a local HTTP listener that plays
 * back a fixed reply for each path. Each test calls the provider from the booted phone's service
 * container. The listener records the Authorization and X-Case headers of the latest request, so a
 * test can check what a call sent. The assertions pin down several behaviours: how the reply
 * envelope is read, the messages given for error statuses, how a 401 clears the sign-in state, and
 * the two shapes a token call can return.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using CommunityToolkit.Mvvm.Messaging;
using CyleVia.PortalApp.Common;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.RequestProvider;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Xunit;

namespace CyleVia.PortalApp.Tests;

/// <summary>
/// The app's RequestProvider and SettingService, as the booted app holds them (Preferences work once
/// the phone has installed Essentials, hence the "app" collection), against a loopback listener that
/// answers each path as the case needs.
/// </summary>
[Collection("app")]
public class RequestProviderTests(AppFixture app) : IAsyncLifetime
{
    /// <summary>
    /// Keyed by request path: status, content type and body to send back. Some rows pair a status
    /// with a body that disagrees, such as 404 with "ok":true, so the status decides the outcome.
    /// Others send a non-JSON body or an empty one. A path missing from this table makes the
    /// handler throw.
    /// </summary>
    static readonly Dictionary<string, (int Status, string Type, string Body)> Replies = new()
    {
        ["/page"] = (200, "application/json", """{"ok":true,"data":{"page":2,"count":31,"result":["a","b"]}}"""),
        ["/refused"] = (200, "application/json", """{"ok":false,"msg":"The booking is locked.","errorLevel":1}"""),
        ["/missing"] = (404, "application/json", """{"ok":true}"""),
        ["/blank"] = (400, "application/json", """{"ok":false}"""),
        ["/html"] = (500, "text/html", "<h1>Server Error</h1>"),
        ["/expired"] = (401, "application/json", """{"ok":false,"msg":"Unauthorized"}"""),
        ["/token"] = (200, "application/json", """{"access_token":"a.b.c","refresh_token":"r1","token_type":"Bearer"}"""),
        ["/token-wrong"] = (400, "application/json", """{"error":"invalid_grant","error_description":"Wrong password"}"""),
        ["/token-html"] = (502, "text/html", "Bad gateway"),
        ["/empty"] = (200, "application/json", ""),
    };

    /// <summary>
    /// Shared by every request in a test; each new request overwrites the recorded headers, so an
    /// assertion only sees the call made just before it.
    /// </summary>
    WebApplication listener;
    string url, authorization, caseHeader;

    IRequestProvider Provider => app.Phone.Services.GetRequiredService<IRequestProvider>();

    public async Task InitializeAsync()
    {
        // Port 0 lets the OS pick a free port, so runs never collide; the real address is read
        // from Urls only after StartAsync has bound it.
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls("http://127.0.0.1:0");
        builder.Logging.ClearProviders();
        listener = builder.Build();
        // This overload adds a terminal handler rather than running the host, so InitializeAsync
        // goes on to StartAsync without blocking.
        listener.Run(async c =>
        {
            // An absent header converts to null, which is what lets the second half of the
            // empty-reply test see that X-Case was not sent again.
            authorization = c.Request.Headers.Authorization;
            caseHeader = c.Request.Headers["X-Case"];
            var (status, type, body) = Replies[c.Request.Path];
            c.Response.StatusCode = status;
            c.Response.ContentType = type;
            await c.Response.WriteAsync(body);
        });
        await listener.StartAsync();
        url = listener.Urls.First();
    }

    public async Task DisposeAsync() => await listener.DisposeAsync();

    [Fact]
    public async Task SuccessReply_IsTheEnvelopeAsSentWithPagesByCount()
    {
        // "count" 31 arrives as RecordCount and the result array keeps its order, so the joined
        // text is "a b".
        var page = await Provider.QueryAsync<string, object>(url + "/page", new { KeyWord = "" });
        Assert.True(page.Ok);
        Assert.Equal((31, "a b"), (page.Data.RecordCount, string.Join(" ", page.Data.Result)));

        var refused = await Provider.GetAsync<string>(url + "/refused");
        Assert.False(refused.Ok);
        // errorLevel 1 in the body is read as ErrorLevel.Wanring, and msg is passed through
        // unchanged.
        Assert.Equal(("The booking is locked.", ErrorLevel.Wanring), (refused.Msg, refused.ErrorLevel));
    }

    [Fact]
    public async Task EmptySuccess_IsAResult_AndACallsOwnHeadersGoWithItAlone()
    {
        // An empty 200 body still counts as success; the per-call header dictionary is sent with
        // this request.
        var empty = await Provider.PostAsync<string>(url + "/empty", new { }, new Dictionary<string, string> { ["X-Case"] = "one" });
        Assert.Equal((true, "one"), (empty.Ok, caseHeader));

        await Provider.GetAsync<string>(url + "/page");
        // The next call sends no X-Case, showing that extra headers apply to a single call and are
        // not kept on the shared client.
        Assert.Null(caseHeader);
    }

    /// <summary>
    /// 404 gives its own message even with "ok":true in the body. A 400 JSON body with no msg gets
    /// "Request failed!", and a non-JSON 500 gets "Request failed.".
    /// </summary>
    [Theory]
    [InlineData("/missing", "Resource was not found.")]
    [InlineData("/blank", "Request failed!")]
    [InlineData("/html", "Request failed.")]
    public async Task ErrorStatus_GivesAFailureWithItsMessage(string path, string message)
    {
        var result = await Provider.GetAsync<string>(url + path);
        Assert.False(result.Ok);
        Assert.Equal((message, ErrorLevel.Error), (result.Msg, result.ErrorLevel));
    }

    [Fact]
    public async Task Unauthorized_EndsTheSignIn()
    {
        var settings = app.Phone.Services.GetRequiredService<ISettingService>();
        // Unsigned token whose only claim is account "demo", enough for the settings to treat the
        // user as signed in.
        var token = new JwtSecurityTokenHandler().WriteToken(new JwtSecurityToken(claims: [new Claim("account", "demo")]));
        string broadcast = null;
        // The handler is removed in finally so that later tests sharing the default messenger do
        // not write into this test's local.
        WeakReferenceMessenger.Default.Register<LoggedInUserChangedMessage>(this, (_, m) => broadcast = m.Value);
        try
        {
            settings.AccessToken = token;
            Preferences.Default.Set("Account", "demo");

            var result = await Provider.DeleteAsync<string>(url + "/expired");

            Assert.Equal("Bearer " + token, authorization);
            Assert.Equal((false, "You are not logged in yet, please log in."), (result.Ok, result.Msg));
            // After the 401, the stored token, the account setting and the preference are all
            // empty, and the user-changed message was broadcast with an empty value.
            Assert.Equal((false, "", "", ""), (settings.IsAuthenticated, settings.UserAccount, Preferences.Default.Get("Account", "?"), broadcast));
        }
        finally
        {
            WeakReferenceMessenger.Default.Unregister<LoggedInUserChangedMessage>(this);
        }
    }

    [Fact]
    public async Task TokenCall_GivesTheFlatTokenOrTheErrorShape()
    {
        var ok = await Provider.GetTokenAsync(url + "/token", "grant_type=password", "portal.app", "s3cret");
        // Client id and secret go as HTTP Basic: base64 of "portal.app:s3cret".
        Assert.Equal("Basic " + Convert.ToBase64String("portal.app:s3cret"u8.ToArray()), authorization);
        Assert.Equal((true, "a.b.c", "r1"), (ok.Ok, ok.Token.AccessToken, ok.Token.RefreshToken));

        var wrong = await Provider.GetTokenAsync(url + "/token-wrong", "grant_type=password", "portal.app", "s3cret");
        Assert.Equal((false, "invalid_grant", "Wrong password"), (wrong.Ok, wrong.Error, wrong.ErrorDescription));

        var down = await Provider.GetTokenAsync(url + "/token-html", "grant_type=password", "portal.app", "s3cret");
        // A non-JSON 502 is turned into the error shape with Error set to the generic failure
        // text.
        Assert.Equal((false, "Request failed."), (down.Ok, down.Error));

        // The client secret goes with its own token call only.
        await Provider.GetTokenAsync(url + "/token", "grant_type=refresh_token", null, null);
        // With no header at all the recorded value is null, so it is replaced by an empty string
        // before the check.
        Assert.DoesNotContain("Basic", authorization ?? "");
    }
}
