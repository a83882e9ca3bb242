/*
 * Asynchronously shows an alert with a message, a title and one button label.
 */
using System.Threading.Tasks;

namespace CyleVia.PortalApp.Services.Dialog
{
    public interface IDialogService
    {
        Task ShowAlertAsync(string message, string title, string buttonLabel);
    }
}
