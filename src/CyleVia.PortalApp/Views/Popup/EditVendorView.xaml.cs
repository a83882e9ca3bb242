/*
 * Popup for editing a vendor: the view model passed to the constructor goes to the base page, and
 * each time the popup opens that view model's Init is awaited to load data.
 */
using CommunityToolkit.Maui.Core;
using System;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Popup;

public partial class EditVendorView : PopupContentPageBase<EditVendorViewModel>
{
    public event EventHandler<string> OnFinishedChooise;
	public EditVendorView(EditVendorViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }

    EditVendorViewModel EditVendorViewModel => this.BindingContext;

    public async override void PopupBase_Opened(object sender, PopupOpenedEventArgs e)
    {
        await EditVendorViewModel.Init();
    }
}
