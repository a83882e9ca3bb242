/*
 * A view that runs its loading step once it appears, but only when its binding context implements
 * the inspection segment service.
 */
using System;
using Microsoft.Maui.Controls;
using CyleVia.PortalApp.Core.Models;
using CyleVia.PortalApp.Core.Services;

namespace CyleVia.PortalApp.Core.Views;

public partial class ProductDetailSegmentView : ContentView
{
    /// <summary>
    /// The as cast yields null instead of throwing when the binding context is unset or another
    /// type.
    /// </summary>
    public IInspectionSegmentService? ProductDetailSegmentViewModel => BindingContext as IInspectionSegmentService;

    public ProductDetailSegmentView()
    {
        InitializeComponent();
        Loaded += ProductDetailSegmentView_Loaded;
    }

    private async void ProductDetailSegmentView_Loaded(object? sender, EventArgs e)
    {
        // With no matching binding context there is nothing to load, so the view stays as
        // initialized.
        if (ProductDetailSegmentViewModel is null)
            return;

        await LoadView();
    }
}
