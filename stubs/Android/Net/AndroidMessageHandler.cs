// Stands in for Mono.Android's Xamarin.Android.Net.AndroidMessageHandler: an HttpClientHandler, so
// ServerCertificateCustomValidationCallback runs on each TLS connection as on a phone. Pending
// counts the requests on the network, so the device stand-in can tell when the app is idle.
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Android.Net;

public class AndroidMessageHandler : HttpClientHandler
{
	static int pending;

	public static int Pending => Volatile.Read(ref pending);

	protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
	{
		Interlocked.Increment(ref pending);
		try
		{
			return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
		}
		finally
		{
			Interlocked.Decrement(ref pending);
		}
	}
}
