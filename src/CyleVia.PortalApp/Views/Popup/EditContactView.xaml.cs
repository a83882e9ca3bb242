/*
 * Popup for editing a contact: the constructor hands its view model to the base page, and the
 * popup's opened handler awaits that view model's Init.
 */
using CommunityToolkit.Maui.Core;
using System;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Popup;

public partial class EditContactView : PopupContentPageBase<EditContactViewModel>
{
    public event EventHandler<string> OnFinishedChooise;
	public EditContactView(EditContactViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }

    EditContactViewModel EditContactViewModel => this.BindingContext;

    /// <summary>
    /// Init runs on each open, so data loads when the popup is shown rather than at construction.
    /// </summary>
    public async override void PopupBase_Opened(object sender, PopupOpenedEventArgs e)
    {
        await EditContactViewModel.Init();
    }

}
