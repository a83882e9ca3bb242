/*
 * Page whose constructor takes an account view model and passes it to the generic base page.
 */
namespace CyleVia.PortalApp.Views.Users;

public partial class AccountPage : global::CyleVia.PortalApp.Views.Base.ContentPageBase<global::CyleVia.PortalApp.ViewModels.Users.AccountVm>
{
	public AccountPage(global::CyleVia.PortalApp.ViewModels.Users.AccountVm viewModel) : base (viewModel)
	{
		// Builds the controls declared in this page's XAML markup.
		this.InitializeComponent();
	}
}
