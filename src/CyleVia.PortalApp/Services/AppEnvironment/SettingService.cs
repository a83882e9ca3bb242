/*
 * Keeps the signed-in session in MAUI Preferences, so it outlives the service instance. Setting
 * AccessToken decodes the JWT and stores its expiry and its "account" and "name" claims beside it.
 * Clearing it wipes those keys together. SetToken and ClearToken only assign the two token
 * properties, so all derived values come from the AccessToken setter.
 */
using System.Linq;
using Microsoft.Maui.Storage;

namespace CyleVia.PortalApp.Services.AppEnvironment
{
    public class SettingService : ISettingService
    {
        private const string AccessTokenKey = "access_token";
        private const string AccessTokenValidToKey = "access_token_valid_to";
        private const string RefreshTokenKey = "refresh_token";
        private const string LastUserNameKey = "last_user_name";
        private const string IdIdentityBase = "url_base";
        private const string IdAllowGpsLocation = "allow_gps_location";
        private readonly bool AllowGpsLocationDefault = false;

        public bool IsAuthenticated
        {
            get
            {
                // Only checks that a token is stored, not AccessTokenValidTo, so an expired token
                // still counts as authenticated.
                if (string.IsNullOrWhiteSpace(AccessToken))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Filled by the AccessToken setter from the token's "account" claim; empty until a token
        /// is set.
        /// </summary>
        public string UserAccount => Preferences.Get("current_account", string.Empty);

        public string UserName => Preferences.Get("current_name", string.Empty);

        public string AccessToken
        {
            get => Preferences.Get(AccessTokenKey, string.Empty);
            set
            {
                // Empty or whitespace clears the token, its expiry and both claim-derived keys
                // together, so UserAccount and UserName never describe a removed token.
                if (string.IsNullOrWhiteSpace(value))
                {
                    Preferences.Set(AccessTokenKey, string.Empty);
                    Preferences.Set(AccessTokenValidToKey, 0L);
                    Preferences.Set("current_account", string.Empty);
                    Preferences.Set("current_name", string.Empty);
                }
                else
                {
                    var jwtHandler = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler();
                    // ReadJwtToken only parses and does not check the signature; an unreadable
                    // value throws here, before any key is written.
                    var validAccessToken = jwtHandler.ReadJwtToken(value);
                    if (validAccessToken != null)
                    {
                        // With no claims, the previous account and name values are left in place.
                        if (validAccessToken.Claims != null && validAccessToken.Claims.Count() > 0)
                        {
                            Preferences.Set("current_account", validAccessToken.Claims.FirstOrDefault(c => c.Type == "account")?.Value);
                            Preferences.Set("current_name", validAccessToken.Claims.FirstOrDefault(c => c.Type == "name")?.Value);
                        }

                        Preferences.Set(AccessTokenKey, value);
                        // ValidTo is UTC, so compare against DateTime.UtcNow.Ticks; a token
                        // without an expiry stores 0.
                        Preferences.Set(AccessTokenValidToKey, validAccessToken.ValidTo.Ticks);
                    }
                }
            }
        }

        public long AccessTokenValidTo => Preferences.Get(AccessTokenValidToKey, 0L);

        public string RefreshToken
        {
            get { return Preferences.Get(RefreshTokenKey, string.Empty); }
            set
            {
                Preferences.Set(RefreshTokenKey, value);
            }
        }

        public string LastUserName
        {
            get { return Preferences.Get(LastUserNameKey, string.Empty); }
            set
            {
                Preferences.Set(LastUserNameKey, value);
            }
        }

        /// <summary>
        /// The refresh token is stored even when the access token is empty, which clears the
        /// derived keys.
        /// </summary>
        public void SetToken(Models.Token.UserToken? token)
        {
            if (token == null)
            {
                ClearToken();
                return;
            }

            AccessToken = token.AccessToken;
            RefreshToken = token.RefreshToken;
        }

        public void ClearToken()
        {
            AccessToken = string.Empty;
            RefreshToken = string.Empty;
        }
    }
}
