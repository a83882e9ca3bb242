using CyleVia.PortalApp.Core.Services;

namespace CyleVia.PortalApp.Core.Views;

/// <summary>
/// Picks for a segment the DataTemplate that ResourcesContainer holds under the segment's Type
/// key (e.g. "GeneralInfoSegment"); a segment without one gets an empty view.
/// </summary>
public class InspectionSegmentDataTemplateSelector : DataTemplateSelector
{
    static readonly DataTemplate Empty = new(() => new ContentView());

    public VisualElement ResourcesContainer { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        var key = (item as IInspectionSegmentService)?.InspectionSegment?.Type;
        if (key != null && ResourcesContainer != null && ResourcesContainer.Resources.TryGetValue(key, out var value) && value is DataTemplate template)
        {
            return template;
        }

        return Empty;
    }
}
