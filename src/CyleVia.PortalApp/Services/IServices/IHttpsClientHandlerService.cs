/*
 * Returns a platform-specific HttpMessageHandler, the pipeline that an HttpClient sends its
 * requests through.
 */
using System.Net.Http;

namespace CyleVia.PortalApp.Services.IServices
{
    public interface IHttpsClientHandlerService
    {
        HttpMessageHandler GetPlatformMessageHandler();
    }
}
