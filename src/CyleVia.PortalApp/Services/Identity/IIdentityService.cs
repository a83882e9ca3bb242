/*
 * Produces authorization and logout request strings and gets tokens by authorization code, by
 * owner credentials or by refresh token, each returning HttpTokenResult.
 */
using Microsoft.Extensions.Configuration;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.RequestProvider;
using System.Threading;

namespace CyleVia.PortalApp.Services.Identity;

public interface IIdentityService
{
    string CreateAuthorizationRequest();

    string CreateLogoutRequest(string token);

    /// <summary>
    /// Cancellation is nullable but has no default, so every caller must pass it, possibly as null.
    /// </summary>
    Task<HttpTokenResult> GetTokenAsync(string code, CancellationToken? cancellation);

    Task<HttpTokenResult> GetTokenByOwnerPwdAsync(string username, string encryptPassword, CancellationToken? cancellation);

    Task<HttpTokenResult> RefreshTokenAsync(string refreshToken, CancellationToken? cancellation);
}
