/*
 * Builds identity-server URLs for login and logout, and exchanges an authorization code, a
 * username and password, or a refresh token for tokens. Endpoints and client settings are read
 * once from AppSetting.Auth when the service is built. Each token method builds a form-encoded
 * body and hands it to one private helper, which adds the token endpoint and client credentials
 * before calling the request provider.
 */
using System.Net;
using System.Threading;
using CyleVia.PortalApp.Services.RequestProvider;

namespace CyleVia.PortalApp.Services.Identity;

/// <summary>
/// OAuth2 / OpenID Connect calls against the identity server named in AppSetting.Auth.
/// </summary>
public class IdentityService : IIdentityService
{
    private readonly AppSetting.AuthSetting _auth;
    private readonly IRequestProvider _requestProvider;

    public IdentityService(AppSetting appSetting, IRequestProvider requestProvider)
    {
        _auth = appSetting.Auth;
        _requestProvider = requestProvider;
    }

    public string CreateAuthorizationRequest()
    {
        // Each call gets a new GUID nonce, so two login URLs never match.
        return new AuthorizeRequest(_auth.AuthorizeEndpoint).Create(new Dictionary<string, string>
        {
            { "client_id", _auth.ClientId },
            { "response_type", "code" },
            { "scope", "openid profile offline_access" },
            { "redirect_uri", _auth.LoginCallback },
            { "nonce", Guid.NewGuid().ToString("N") },
        });
    }

    public string CreateLogoutRequest(string token)
    {
        return new AuthorizeRequest(_auth.LogoutEndpoint).Create(new Dictionary<string, string>
        {
            { "id_token_hint", token },
            { "post_logout_redirect_uri", _auth.LogoutCallback },
        });
    }

    public Task<HttpTokenResult> GetTokenAsync(string code, CancellationToken? cancellation)
    {
        // The redirect_uri here is the same LoginCallback sent in the authorization request, as
        // OAuth requires for the code exchange.
        return RequestTokenAsync($"grant_type=authorization_code&code={Encode(code)}&redirect_uri={Encode(_auth.LoginCallback)}", cancellation);
    }

    public Task<HttpTokenResult> GetTokenByOwnerPwdAsync(string username, string encryptPassword, CancellationToken? cancellation)
    {
        return RequestTokenAsync($"grant_type=password&username={Encode(username)}&password={Encode(encryptPassword)}", cancellation);
    }

    public Task<HttpTokenResult> RefreshTokenAsync(string refreshToken, CancellationToken? cancellation)
    {
        return RequestTokenAsync($"grant_type=refresh_token&refresh_token={Encode(refreshToken)}", cancellation);
    }

    private Task<HttpTokenResult> RequestTokenAsync(string form, CancellationToken? cancellation)
    {
        // The client id and secret go to the provider as separate arguments, not inside the form
        // body.
        return _requestProvider.GetTokenAsync(_auth.TokenEndpoint, form, _auth.ClientId, _auth.ClientSecret, cancellation);
    }

    /// <summary>
    /// A null value becomes an empty string, so a missing code gives "code=" instead of throwing;
    /// spaces become "+".
    /// </summary>
    private static string Encode(string value) => WebUtility.UrlEncode(value ?? "");
}
