using CyleVia.PortalApp.ViewModels.Orders;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Orders;

public partial class OrdersPage : ContentPageBase<OrdersVm>
{
    public OrdersPage(OrdersVm viewModel) : base(viewModel)
    {
        InitializeComponent();
    }
}
