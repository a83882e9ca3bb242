/*
 * Hosts a XAML content view, wires an empty Loaded handler, and exposes its binding context as an
 * inspection segment service.
 */
using CommunityToolkit.Mvvm.Input;
using System.Runtime.CompilerServices;
using CyleVia.PortalApp.Core.Services;
using CyleVia.PortalApp.Core.ViewModels;

namespace CyleVia.PortalApp.Core.Views;

public partial class OptionalSegmentView : ContentView
{
    public OptionalSegmentView()
    {
        InitializeComponent();
        Loaded += OptionalSegmentView_Loaded;
    }

    private async void OptionalSegmentView_Loaded(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Null when the binding context is unset or another type.
    /// </summary>
    public IInspectionSegmentService OptionalSegmentViewModel => BindingContext as IInspectionSegmentService;
}
