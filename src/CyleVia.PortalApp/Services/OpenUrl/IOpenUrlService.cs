using System.Threading.Tasks;

namespace CyleVia.PortalApp.Services.OpenUrl;

public interface IOpenUrlService
{
    /// <summary>
    /// Returns a task, so callers should await it to see any failure.
    /// </summary>
    Task OpenUrl(string url);
}
