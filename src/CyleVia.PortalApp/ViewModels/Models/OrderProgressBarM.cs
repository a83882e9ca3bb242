/*
 * Plain data for one timeline entry; no property notifies, so bound views won't pick up later
 * changes.
 */
using Microsoft.Maui.Graphics;
using VControl.Controls;

namespace CyleVia.PortalApp.ViewModels.Models;

public class OrderProgressBarM
{

    public string Title { get; set; }
    public string Details { get; set; }
    public string Date { get; set; }
    public TimeLineItemType Type { get; set; }
    public Color TitleColor { get; set; }

}
