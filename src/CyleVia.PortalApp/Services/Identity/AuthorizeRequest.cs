/*
 * Builds an authorize URL by adding a query string of URL-encoded key/value pairs to an absolute
 * endpoint address.
 */
using System.Linq;
using System.Net;

namespace CyleVia.PortalApp.Services.Identity
{
    public class AuthorizeRequest
    {
        private readonly System.Uri _authorizeEndpoint;
        public AuthorizeRequest(string authorizeEndpoint)
        {
          
            _authorizeEndpoint = new System.Uri(authorizeEndpoint);
        }

        public string Create(System.Collections.Generic.IDictionary<string, string> values)
        {
            var parameters = string.Join("&", values.Select(kvp =>
                $"{WebUtility.UrlEncode(kvp.Key)}={WebUtility.UrlEncode(kvp.Value)}").ToArray());

            // An empty dictionary still yields a URL ending in a bare "?".
            return $"{_authorizeEndpoint.AbsoluteUri}?{parameters}";
        }
    }
}
