/*
 * Code-behind of the order decision e-mail page: gives the injected OrderDecisionEmailVm to the
 * base page, then loads its XAML.
 */
using CyleVia.PortalApp.ViewModels.Orders;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Orders;

public partial class OrderDecisionEmailPage : ContentPageBase<OrderDecisionEmailVm>
{
    public OrderDecisionEmailPage(OrderDecisionEmailVm viewModel) : base(viewModel)
    {
        InitializeComponent();
    }
}
