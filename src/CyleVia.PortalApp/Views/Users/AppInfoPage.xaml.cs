/*
 * Code-behind of the app info page: gives the injected AppInfoViewModel to the base page, then
 * loads its XAML.
 */
using CyleVia.PortalApp.ViewModels.Users;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Users;

public partial class AppInfoPage : ContentPageBase<AppInfoViewModel>
{
    public AppInfoPage(AppInfoViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }
}
