/*
 * Extends HttpRequestException with the HTTP status code. Both shorter constructors chain into the
 * full one, which alone sets HttpCode and passes message and inner (null when omitted) to the
 * base.
 */
using System;
using System.Net;
using System.Net.Http;

namespace CyleVia.PortalApp.Services.RequestProvider
{
    public class HttpRequestExceptionEx : HttpRequestException
    {
        public HttpStatusCode HttpCode { get; }

        public HttpRequestExceptionEx(HttpStatusCode code) : this(code, null, null)
        {
        }

        public HttpRequestExceptionEx(HttpStatusCode code, string message) : this(code, message, null)
        {
        }

        public HttpRequestExceptionEx(HttpStatusCode code, string message, Exception inner) : base(message, inner)
        {
            HttpCode = code;
        }
    }
}
