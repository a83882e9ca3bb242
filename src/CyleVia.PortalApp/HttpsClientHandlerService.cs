/*
 * Builds the Android HTTP handler; its certificate callback accepts loopback requests whose
 * certificate has either of two named issuers, and otherwise needs a chain with no errors.
 */
using System.Net.Http;
using CyleVia.PortalApp.Services.IServices;
using Xamarin.Android.Net;

namespace CyleVia.PortalApp
{
	public class HttpsClientHandlerService : IHttpsClientHandlerService
	{
		public HttpMessageHandler GetPlatformMessageHandler()
		{
			var ret = new AndroidMessageHandler
			{
                ServerCertificateCustomValidationCallback = (message, cert, chain, errors) =>
				{
					// The self-signed development certificates are trusted only on this machine.
					if (cert!=null && message.RequestUri is { IsLoopback: true })
					{
						// The issuer must match exactly and with the same case, or the request
						// falls through to the normal error check.
						if (cert.Issuer.Equals("CN=localhost")|| cert.Issuer.Equals("CN=dev-server"))
							return true;
					}

                    return errors == System.Net.Security.SslPolicyErrors.None;
                }                
			};
			return ret;
		}
	}
}
