/*
 * Code-behind for a XAML content view that loads its markup, hooks its Loaded event and exposes
 * its binding context as an inspection segment service.
 */
namespace CyleVia.PortalApp.Core.Views;

public partial class SpecificInstructionSegmentView : ContentView
{
	public SpecificInstructionSegmentView()
	{
		InitializeComponent();
		this.Loaded += SpecificInstructionSegmentView_Loaded;
	}

	private async void SpecificInstructionSegmentView_Loaded(object? sender, EventArgs e)
	{
	}
    /// <summary>
    /// Returns null rather than throwing when BindingContext is unset or of another type.
    /// </summary>
    public Core.Services.IInspectionSegmentService? SpecificInstructionSegmentViewModel => BindingContext as Core.Services.IInspectionSegmentService;
}
