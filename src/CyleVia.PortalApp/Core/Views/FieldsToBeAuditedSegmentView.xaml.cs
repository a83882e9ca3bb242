/*
 * Code-behind of the fields-to-audit segment view, which reads its BindingContext back as the
 * segment service, or null when it is not one.
 */
using CyleVia.PortalApp.Core.Services;

namespace CyleVia.PortalApp.Core.Views;

public partial class FieldsToBeAuditedSegmentView : ContentView
{
    public FieldsToBeAuditedSegmentView()
    {
        InitializeComponent();
    }

    public IInspectionSegmentService FieldsToBeAuditedSegmentViewModel => BindingContext as IInspectionSegmentService;
}
