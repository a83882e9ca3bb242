/*
 * Contract for pages that can show and hide a popup asynchronously.
 */
using System.Threading.Tasks;

namespace CyleVia.PortalApp.Common
{
    public interface ITriggerPopupPage
    {
        Task Dismisspopup();

        Task Triggerpopup();
    }
}
