/*
 * Popup page that runs its view model's Init once opened; the view model goes to the base
 * constructor and is read back through BindingContext.
 */
using CommunityToolkit.Maui.Core;
using VControl.Controls;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Popup;

public partial class SelSendCopyView : PopupContentPageBase<SelSendCopyViewModel>
{
    public event EventHandler<string> OnFinishedChooise;
    public SelSendCopyView(SelSendCopyViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }

    /// <summary>
    /// Re-reads BindingContext on each access.
    /// </summary>
    private SelSendCopyViewModel SelSendCopyViewModel => BindingContext;

    /// <summary>
    /// As async void, callers cannot await Init, so the popup can show before Init finishes.
    /// </summary>
    public override async void PopupBase_Opened(object sender, PopupOpenedEventArgs e)
    {
        await SelSendCopyViewModel.Init();
    }

    private void MoreSendCopyTapped(object sender, TappedEventArgs e)
    {
    }

}
