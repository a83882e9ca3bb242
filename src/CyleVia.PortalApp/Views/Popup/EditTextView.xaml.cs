/*
 * Popup for editing text: the view model passed to the constructor goes to the base page, and each
 * time the popup opens its Init is awaited to load data.
 */
using CommunityToolkit.Maui.Core;
using System;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Popup;

public partial class EditTextView : PopupContentPageBase<EditTextViewModel>
{
    public event EventHandler<string> OnFinishedChooise;
	public EditTextView(EditTextViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }

    EditTextViewModel EditTextViewModel => this.BindingContext;

    public async override void PopupBase_Opened(object sender, PopupOpenedEventArgs e)
    {
        await EditTextViewModel.Init();
    }

}
