/*
 * Registration page that hands its view model to the generic page base, keeps its own reference,
 * then loads its XAML-defined controls.
 */
using CyleVia.PortalApp.ViewModels.Users;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Users;

public partial class RegisterPage : ContentPageBase<RegisterViewModel>
{
    private RegisterViewModel _viewModel;

    public RegisterPage(RegisterViewModel viewModel) : base(viewModel)
    {
        _viewModel = viewModel;
        InitializeComponent();
    }
}
