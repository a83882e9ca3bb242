using CyleVia.PortalApp.Core.Services;

namespace CyleVia.PortalApp.Core.Views;

public partial class GeneralInfoSegmentView : ContentView
{
    public GeneralInfoSegmentView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// A new inspection or shipment date re-checks the shipment date against it.
    /// </summary>
    private void InspectionDate_DateSelected(object sender, DateChangedEventArgs e)
    {
        (BindingContext as GeneralInfoSegmentService)?.OnInspDateChanged(e.NewDate);
    }

    public IInspectionSegmentService GeneralInfoSegmentViewModel => BindingContext as IInspectionSegmentService;
}
