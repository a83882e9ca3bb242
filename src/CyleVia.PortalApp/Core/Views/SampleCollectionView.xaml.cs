using CyleVia.PortalApp.Core.Services;

namespace CyleVia.PortalApp.Core.Views;

/// <summary>
/// It will show the Collection SampleCollection view
/// </summary>
public partial class SampleCollectionSegmentView
{
	/// <summary>
	/// Initialize a instance of the SampleCollectionSegmentView class.
	/// </summary>
	public SampleCollectionSegmentView()
	{
		// Must run before the handler is attached, so the named SampleCollectionLayout exists when
		// Loaded fires.
		InitializeComponent();
		Loaded += SampleCollectionSegmentView_Loaded;
	}

	private async void SampleCollectionSegmentView_Loaded(object sender, EventArgs e)
	{
		// Reset to transparent so the fade always starts from zero, even when the view is loaded
		// again.
		SampleCollectionLayout.Opacity = 0;
		await SampleCollectionLayout.FadeTo(1, 800, Easing.CubicIn);
	}

	/// <summary>
	/// The data context.
	/// </summary>
	public IInspectionSegmentService SampleCollectionSegmentViewModel => BindingContext as IInspectionSegmentService;
}
