/*
 * Code-behind of the product and audit requirement segment view, which reads its BindingContext
 * back as the segment service, or null otherwise.
 */
using CyleVia.PortalApp.Core.Services;

namespace CyleVia.PortalApp.Core.Views;

public partial class ProductAndAuditReqSegmentView : ContentView
{
    public ProductAndAuditReqSegmentView()
    {
        InitializeComponent();
    }

    public IInspectionSegmentService ProductAndAuditReqSegmentViewModel => BindingContext as IInspectionSegmentService;
}
