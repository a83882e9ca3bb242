/*
 * Holds app configuration: service base addresses under Settings and sign-in values under Auth.
 * Every Setting address and the Auth authority pass through NormalizeUrlOrigin on read, so unset
 * or blank values come back as empty strings rather than null. Auth endpoint URLs are not stored
 * whole; each is built on read by joining Authority, a slash and a stored or fixed relative path,
 * so changing Authority changes all of them.
 */
using System.Web;

namespace CyleVia.PortalApp
{
    public class AppSetting
    {
        public Setting Settings { get; set; }
        public AuthSetting Auth { get; set; }

        /// <summary>
        /// Maps only null, empty or whitespace-only input to an empty string; any other value is
        /// returned unchanged, so " " gives "" but "x " stays "x ".
        /// </summary>
        public static string NormalizeUrlOrigin(string origin)
        {
            if (string.IsNullOrWhiteSpace(origin))
            {
                return string.Empty;
            }

            return origin;
        }

        public class Setting
        {
            /// <summary>
            /// These backing fields start empty, and even if set to null later the getters still
            /// return an empty string.
            /// </summary>
            private string _orderApi = "";
            private string _fileAuthority = "";
            private string _checklistTotal = "";
            private string _cnOrderApi = "";
            private string _ReportHost = "";
            private string _cnReportHost = "";

            public bool UseMocks { get; set; }

            public string OrderApi
            {
                get
                {
                    return NormalizeUrlOrigin(_orderApi);
                }
                set
                {
                    _orderApi = value;
                }
            }
            public string FileAuthority
            {
                get
                {
                    return NormalizeUrlOrigin(_fileAuthority);
                }
                set
                {
                    _fileAuthority = value;
                }
            }
            public string ChecklistTotal
            {
                get
                {
                    return NormalizeUrlOrigin(_checklistTotal);
                }
                set
                {
                    _checklistTotal = value;
                }
            }
            public string CnOrderApi
            {
                get
                {
                    return NormalizeUrlOrigin(_cnOrderApi);
                }
                set
                {
                    _cnOrderApi = value;
                }
            }

            public string ReportHost
            {
                get
                {
                    return NormalizeUrlOrigin(_ReportHost);
                }
                set
                {
                    _ReportHost = value;
                }
            }
            public string CnReportHost
            {
                get
                {
                    return NormalizeUrlOrigin(_cnReportHost);
                }
                set
                {
                    _cnReportHost = value;
                }
            }
        }

        public class AuthSetting
        {
            private string _oidcAuthority = "";
            /// <summary>
            /// These four have no initializer, so until they are set CombineEndpoint receives null
            /// and the property reads as Authority followed by a slash.
            /// </summary>
            private string _authorizeEndpoint;
            private string _userInfoEndpoint;
            private string _tokenEndpoint;
            private string _logoutEndpoint;

            public string Authority { get => NormalizeUrlOrigin(_oidcAuthority); set => _oidcAuthority = value; }
            public string ClientId { get; set; }
            public string ClientSecret { get; set; }

            public string AuthorizeEndpoint
            {
                get => CombineEndpoint(_authorizeEndpoint);
                set { _authorizeEndpoint = value; }
            }
            public string UserInfoEndpoint
            {
                get => CombineEndpoint(_userInfoEndpoint);
                set { _userInfoEndpoint = value; }
            }
            public string TokenEndpoint
            {
                get => CombineEndpoint(_tokenEndpoint);
                set { _tokenEndpoint = value; }
            }
            public string LogoutEndpoint
            {
                get => CombineEndpoint(_logoutEndpoint);
                set { _logoutEndpoint = value; }
            }
            //Must specify LoginCallback and LogoutCallback, so mobile and web apps share the same callback urls
            public string LoginCallback { get; set; }
            public string LogoutCallback { get; set; }

            /// <summary>
            /// Fixed relative paths, so these two ignore the configured endpoint fields and depend
            /// only on Authority.
            /// </summary>
            public string LoginKeyEndpoint => CombineEndpoint("account/signin-key");
            public string LoginEndpoint => CombineEndpoint("account/loginapp");

            /// <summary>
            /// Plain concatenation with no trimming: Authority "A" and "connect/token" give
            /// "A/connect/token", and an empty Authority gives "/connect/token".
            /// </summary>
            private string CombineEndpoint(string endpoint)
            {
                return Authority + "/" + endpoint;
            }
        }
    }
}
