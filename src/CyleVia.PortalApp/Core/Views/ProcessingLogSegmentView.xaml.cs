/*
 * Content view that, once loaded, has its binding context load all log entries if that context is
 * an inspection segment service.
 */
using CyleVia.PortalApp.Core.Services;

namespace CyleVia.PortalApp.Core.Views;

public partial class ProcessingLogSegmentView : ContentView
{
    public ProcessingLogSegmentView()
    {
        InitializeComponent();
        Loaded += ProcessingLogSegmentView_Loaded;  
    }

    private async void ProcessingLogSegmentView_Loaded(object sender, EventArgs e)
    {
        if (ProcessingLogSegmentViewModel != null)
            await ProcessingLogSegmentViewModel.LoadAllLog();
    }

    /// <summary>
    /// Null when the binding context is unset or of another type, so loading is skipped.
    /// </summary>
    public IInspectionSegmentService? ProcessingLogSegmentViewModel => BindingContext as IInspectionSegmentService;
}
