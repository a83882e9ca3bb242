/*
 * View-model commands for drag, drag-over, drag-leave and drop on list items.
 */
using Microsoft.Maui.Controls;

namespace CyleVia.PortalApp.Core.ViewModels
{
    public interface IDraggableViewModel
    {
        Command ItemDragged { get; set; }
        Command ItemDraggedOver { get; set; }
        Command ItemDragLeave { get; set; }
        Command ItemDropped { get; set; }
    }
}
