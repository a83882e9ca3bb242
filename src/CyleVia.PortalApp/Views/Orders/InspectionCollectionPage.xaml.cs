/*
 * Hosts the inspection collection view model, hands popup triggering to it, and drives the top app
 * bar's progress from the page's scroll position.
 */
using CyleVia.PortalApp.Behaviors;
using CyleVia.PortalApp.Common;
using CyleVia.PortalApp.ViewModels.Orders;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Orders;

public partial class InspectionCollectionPage : ContentPageBase<InspectionCollectionVm>, ITriggerPopupPage
{
    public InspectionCollectionVm InspectionCollectionViewModel => BindingContext;
    public InspectionCollectionPage(InspectionCollectionVm viewModel) : base(viewModel)
    {
        InitializeComponent();
    }
    public async Task Triggerpopup()
    {
        // Popup work is handed to the bound view model and awaited.
        await   InspectionCollectionViewModel.Triggerpopup();
    }
    public async Task Dismisspopup()
    {
     
    }
    private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
    {
        // Scrolling is capped at 65 so Progress stays at most 1; for example, ScrollY 26 gives
        // 0.4, and ScrollY 130 gives 1.
        var totalscrollvalue = Math.Min(65, e.ScrollY);
        MainTopAppBar.Progress = totalscrollvalue / 65;
    }
}
