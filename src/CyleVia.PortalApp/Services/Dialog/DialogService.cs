/*
 * Shows an alert on the Shell's current page or, when there is no Shell, on the first window's
 * page.
 */
namespace CyleVia.PortalApp.Services.Dialog
{
    public class DialogService : IDialogService
    {
        public Task ShowAlertAsync(string message, string title, string buttonLabel)
        {
            var page = Shell.Current?.CurrentPage ?? Application.Current.Windows[0].Page;
            return page.DisplayAlert(title, message, buttonLabel);
        }
    }
}
