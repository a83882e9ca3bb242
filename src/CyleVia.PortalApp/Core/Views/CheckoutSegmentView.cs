/*
 * A MAUI view that, once loaded, waits half a second if its binding context is an inspection
 * segment service.
 */
namespace CyleVia.PortalApp.Core.Views;
using CommunityToolkit.Maui.Converters;
using CyleVia.PortalApp.Converters;
using CyleVia.PortalApp.Core.Services;

public partial class CheckoutSegmentView : ContentView
{
	public CheckoutSegmentView()
	{
		InitializeComponent();
        this.Loaded += CheckoutSegmentView_Loaded;
    }

    private async void CheckoutSegmentView_Loaded(object sender, EventArgs e)
    {
        if (CheckoutSegmentViewModel == null)
            return;
        await System.Threading.Tasks.Task.Delay(500);
    }
    /// <summary>
    /// Yields null for any other binding context, so the load handler returns without waiting.
    /// </summary>
    public IInspectionSegmentService? CheckoutSegmentViewModel => BindingContext as IInspectionSegmentService;
}
