/*
 * Code-behind of the home page: passes the injected HomeViewModel to the base page and loads the
 * XAML.
 */
using CyleVia.PortalApp.ViewModels.Home;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Home;

public partial class HomePage : ContentPageBase<HomeViewModel>
{
    public HomePage(HomeViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }
}
