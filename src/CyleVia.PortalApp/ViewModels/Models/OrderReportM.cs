/*
 * Holds a report's id, title and path with a command; property changes raise no notifications.
 */
using System.Windows.Input;

namespace CyleVia.PortalApp.ViewModels.Models;

public class OrderReportM
{
    public string RelatedGuidId { get; set; }
    public string Title { get; set; }
    public string PathAndName { get; set; }
    public ICommand OnlineReportCommand { get; set; }
}
