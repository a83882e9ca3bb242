using CyleVia.PortalApp.Core.Services;

namespace CyleVia.PortalApp.Core.Views;

public partial class GeneralInfoForGuestSegmentView : ContentView
{
    public GeneralInfoForGuestSegmentView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// A new inspection or shipment date re-checks the shipment date against it.
    /// </summary>
    private void InspectionDate_DateSelected(object sender, DateChangedEventArgs e)
    {
        (BindingContext as GeneralInfoForGuestSegmentService)?.OnInspDateChanged(e.NewDate);
    }

    public IInspectionSegmentService GeneralInfoForGuestSegmentViewModel => BindingContext as IInspectionSegmentService;
}
