/*
 * Drag-and-drop surface for one item: flags for its drag state, a command for each drag event, and
 * the carried item.
 */
using Microsoft.Maui.Controls;

namespace CyleVia.PortalApp.Core.Services
{
    public interface IDraggableItem
    {
        bool IsBeingDraggedOver { get; set; }
        bool IsBeingDragged { get; set; }
        Command Dragged { get; set; }
        Command DraggedOver { get; set; }
        Command DragLeave { get; set; }
        Command Dropped { get; set; }
        object DraggedItem { get; set; }
    }
}
