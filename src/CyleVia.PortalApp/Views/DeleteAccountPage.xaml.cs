/*
 * The account-deletion page: DeleteAccountVm arrives by injection and becomes the binding context
 * before the XAML loads.
 */
using CyleVia.PortalApp.ViewModels;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views;

public partial class DeleteAccountPage : ContentPageBase<DeleteAccountVm>
{
    public DeleteAccountPage(DeleteAccountVm viewModel) : base(viewModel)
    {
        InitializeComponent();
    }
}
