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
					if (cert!=null )
					{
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
