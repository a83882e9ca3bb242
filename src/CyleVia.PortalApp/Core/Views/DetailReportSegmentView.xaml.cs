/*
 * Code-behind of the detail report segment view, which reads its BindingContext back as the
 * segment service, or null when it is not one.
 */
using CyleVia.PortalApp.Core.Services;

namespace CyleVia.PortalApp.Core.Views;

public partial class DetailReportSegmentView : ContentView
{
    public DetailReportSegmentView()
    {
        InitializeComponent();
    }

    public IInspectionSegmentService DetailReportSegmentViewModel => BindingContext as IInspectionSegmentService;
}
