/*
 * Code-behind of the about page: passes the injected AboutViewModel to the base page and loads the
 * XAML.
 */
using CyleVia.PortalApp.ViewModels.Users;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Users;

public partial class AboutPage : ContentPageBase<AboutViewModel>
{
    public AboutPage(AboutViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }
}
