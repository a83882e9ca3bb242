/*
 * Wraps a single text value; changes raise no change notifications.
 */
namespace CyleVia.PortalApp.ViewModels.Models;

public class OrderSpecialOtherItemM
{
    public string Text { get; set; }
}
