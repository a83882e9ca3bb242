/*
 * Hands its view model to the base page, builds the XAML, then awaits the view model's Init once
 * the page's Loaded event fires.
 */
using CyleVia.PortalApp.Views.Base;
using CyleVia.PortalApp.ViewModels.Users;

namespace CyleVia.PortalApp.Views.Users;

public partial class VendorPage : ContentPageBase<VendorViewModel>
{
    private VendorViewModel _viewModel;

    public VendorPage(VendorViewModel viewModel)
        : base(viewModel)
    {
        _viewModel = viewModel;
        InitializeComponent();

        Loaded += VendorPage_Loaded;
    }

    private async void VendorPage_Loaded(object sender, EventArgs e)
    {
        // Running Init from the Loaded handler lets the constructor return without waiting on it.
        await _viewModel.Init();
    }
}
