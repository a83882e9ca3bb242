/*
 * Code-behind of the forgot-password page: hands the injected ForgotPasswordVm to the base page,
 * then loads the XAML.
 */
using CyleVia.PortalApp.ViewModels;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views;

public partial class ForgotPasswordPage : ContentPageBase<ForgotPasswordVm>
{
    public ForgotPasswordPage(ForgotPasswordVm viewModel) : base(viewModel)
    {
        InitializeComponent();
    }
}
