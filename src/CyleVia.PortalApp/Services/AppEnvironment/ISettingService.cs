/*
 * Holds authentication session state: the access token and its expiry as a long, the refresh
 * token, and the user account and names.
 */
using CyleVia.PortalApp.Models.Token;

namespace CyleVia.PortalApp.Services.AppEnvironment;
    public interface ISettingService
    {
        bool IsAuthenticated { get; }
        string UserAccount { get; }
        string UserName { get; }
        string AccessToken { get; set; }
        long AccessTokenValidTo { get; }
        string RefreshToken { get; set; }
        string LastUserName { get; set; }

        /// <summary>
        /// SetToken and ClearToken change token state as a whole, while the AccessToken and
        /// RefreshToken setters change one value at a time.
        /// </summary>
        void SetToken(UserToken token);
        void ClearToken();
    }
