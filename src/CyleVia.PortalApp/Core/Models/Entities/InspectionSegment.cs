/*
 * Pairs an Inspection payload with display text for title, type, status, description, icon and
 * color. Each [ObservableProperty] field gets a generated public property that raises change
 * notifications, so bound views refresh whenever one of them is set.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CyleVia.PortalApp.Models.Inspections;

namespace CyleVia.PortalApp.Core.Models.Entities;

public partial class InspectionSegment : ObservableObject, IInspectionSegment
{
    [ObservableProperty]
    private Inspection _payload;

    [ObservableProperty]
    private string _title;

    [ObservableProperty]
    private string _type;

    [ObservableProperty]
    private string _status;

    [ObservableProperty]
    private string _desc;

    [ObservableProperty]
    private string _icon;

    [ObservableProperty]
    private string _color;

    public InspectionSegment() { }
}
