/*
 * Popup for editing a product: the view model passed to the constructor goes to the base page, and
 * each time the popup opens its Init is awaited to load data.
 */
using CommunityToolkit.Maui.Core;
using System;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Popup;

public partial class EditProductView : PopupContentPageBase<EditProductViewModel>
{
	public event EventHandler<string> OnFinishedChooise;
	public EditProductView(EditProductViewModel viewModel) : base(viewModel)
	{
		InitializeComponent();
    }

    EditProductViewModel EditProductViewModel => this.BindingContext;

    public async override void PopupBase_Opened(object sender, PopupOpenedEventArgs e)
    {
        await EditProductViewModel.Init();
    }

}
