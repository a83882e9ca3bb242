/*
 * Code-behind of the contact page: passes the injected ContactVm to the base page and loads the
 * XAML.
 */
using CyleVia.PortalApp.ViewModels.Users;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Users;

public partial class ContactPage : ContentPageBase<ContactVm>
{
    public ContactPage(ContactVm viewModel) : base(viewModel)
    {
        InitializeComponent();
    }
}
