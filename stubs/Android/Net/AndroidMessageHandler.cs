// Stands in for Mono.Android's Xamarin.Android.Net.AndroidMessageHandler: an HttpClientHandler, so
// ServerCertificateCustomValidationCallback runs on each TLS connection as on a phone.
using System.Net.Http;

namespace Xamarin.Android.Net;

public class AndroidMessageHandler : HttpClientHandler
{
}
