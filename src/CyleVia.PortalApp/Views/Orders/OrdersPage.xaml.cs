/*
 * Keeps the orders page's three filter lists and the view model's selected-item collections in
 * step. Selections made in the UI are copied into the collections, and a reset made on the view
 * model side clears the matching list.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.ViewModels.Orders;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Orders;

public partial class OrdersPage : ContentPageBase<OrdersVm>
{
    public OrdersPage(OrdersVm viewModel) : base(viewModel)
    {
        InitializeComponent();
        // Each call attaches its own pair of handlers to one list and one collection, so the three
        // filters never share selection state.
        Bind(ServiceTypeFilter, viewModel.SelectedServiceTypeList);
        Bind(StatusFilter, viewModel.SelectedStatusList);
        Bind(ResultFilter, viewModel.SelectedResultList);
    }

    /// <summary>
    /// A filter list's selection is the view model's selected list; a reset there clears it.
    /// </summary>
    private static void Bind(SelectableItemsView view, ObservableCollection<SearchItemM> selected)
    {
        view.SelectionChanged += (sender, e) =>
        {
            // Only the difference between the old and new selection is applied, so an item that
            // stays selected is neither removed nor added twice; going from {A,B} to {B,C} removes
            // A and adds C.
            foreach (SearchItemM item in e.PreviousSelection.Except(e.CurrentSelection))
            {
                selected.Remove(item);
            }
            foreach (SearchItemM item in e.CurrentSelection.Except(e.PreviousSelection))
            {
                selected.Add(item);
            }
        };
        selected.CollectionChanged += (sender, e) =>
        {
            // Only a Reset, such as the one Clear raises, reaches the view; single adds or removes
            // made on the view model are not copied back to the list.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                view.SelectedItems.Clear();
            }
        };
    }
}
