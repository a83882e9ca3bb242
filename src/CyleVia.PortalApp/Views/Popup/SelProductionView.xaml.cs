/*
 * Code-behind for a popup page bound to SelProductionViewModel: the constructor hands the view
 * model to the base class and loads the XAML layout, while the opened handler adds no behaviour.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Base;
using VControl.Controls;

namespace CyleVia.PortalApp.Views.Popup;
public partial class SelProductionView : PopupContentPageBase<SelProductionViewModel>
{
    public SelProductionView(SelProductionViewModel viewModel) : base(viewModel)
    {
        // Builds the XAML-defined controls; by language rules this runs after the base constructor
        // has already received the view model.
        InitializeComponent();
    }

    SelProductionViewModel SelProductionViewModel => BindingContext;
    public override async void PopupBase_Opened(object sender, PopupOpenedEventArgs e)
    {
    }
}
