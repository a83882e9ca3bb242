using CommunityToolkit.Maui.Core;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Popup;

/// <summary>
/// Picks the service type of a copied inspection; choosing an item raises the view model's
/// OnFinishedChooise.
/// </summary>
public partial class SelServiceTypeView : PopupContentPageBase<SelServiceTypeViewModel>
{
    public SelServiceTypeView(SelServiceTypeViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }

    public override async void PopupBase_Opened(object sender, PopupOpenedEventArgs e)
    {
        await BindingContext.Init();
    }
}
