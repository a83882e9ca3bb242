/*
 * Builds a MAUI content view from its XAML, hooks its Loaded event, and exposes its binding
 * context as an inspection segment service.
 */
using System;
using Microsoft.Maui.Controls;
using CyleVia.PortalApp.Core.Services;

namespace CyleVia.PortalApp.Core.Views;

public partial class VendorInfoSegmentView : ContentView
{
    public VendorInfoSegmentView()
    {
        InitializeComponent();
        Loaded += VendorInfoSegmentView_Loaded;
    }

    private void VendorInfoSegmentView_Loaded(object sender, EventArgs e)
    {
    }

	public IInspectionSegmentService VendorInfoSegmentViewModel
	{
		// The "as" cast yields null when BindingContext is unset or does not implement the
		// interface.
		get { return BindingContext as IInspectionSegmentService; }
	}
}
