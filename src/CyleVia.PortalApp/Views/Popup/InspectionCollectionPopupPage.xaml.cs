/*
 * Hosts InspectionCollectionPopupVm in a popup whose top app bar fills in as the content scrolls.
 * The inner view's choice string is passed on to subscribers of OnFinishedChooise, and the bar's
 * navigation button closes the popup.
 */
using CommunityToolkit.Maui.Core;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Popup;

public partial class InspectionCollectionPopupPage : PopupContentPageBase<InspectionCollectionPopupVm>
{
    public event EventHandler<string> OnFinishedChooise;
    public InspectionCollectionPopupVm InspectionCollectionViewModel
    {
        get { return BindingContext; }
    }
    public InspectionCollectionPopupPage(InspectionCollectionPopupVm viewModel) : base(viewModel)
    {
        InitializeComponent();
    }

    public override async void PopupBase_Opened(object sender, PopupOpenedEventArgs e)
    {

    }

    private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
    {
        // The scroll offset is capped at 65 and then divided by 65, so progress runs from 0 to 1.
        // For example, a ScrollY of 32.5 gives 0.5, and any offset past 65 stays at 1.
        MainTopAppBar.Progress = Math.Min(65, e.ScrollY) / 65;
    }

    private void InspectionCollectionView_OnFinishedChooise(object sender, string e)
    {
        // The page, not the inner view, becomes the sender for outside listeners.
        OnFinishedChooise?.Invoke(this, e);
    }

    private void MainTopAppBar_NavigationClicked(object sender, EventArgs e)
    {
        Close();
    }
}
