/*
 * Passes the supplied view model to the generic base page, then loads the XAML markup.
 */
using CyleVia.PortalApp.ViewModels.Users;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Users;

public partial class UpdatePasswordPage : ContentPageBase<UpdatePasswordVm>
{
    public UpdatePasswordPage(UpdatePasswordVm viewModel) : base(viewModel)
    {
        // Runs after the base constructor, which has already received the view model.
        InitializeComponent();
    }

}
