/*
 * Base for popups that take their view model in the constructor. It sets the binding context and
 * size, and tells the view model when the popup opens or closes. It also wires a list named
 * SelCollectionView to the view model by binding path; ContentPageBase calls the same
 * BindSelCollectionView.
 */
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Maui.Views;
using CyleVia.PortalApp.ViewModels.Base;

namespace CyleVia.PortalApp.Views.Base;

/// <summary>
/// A popup sized by its view model. A list named SelCollectionView in the popup shows the view
/// model's SelList and picks SelectedSelItem, loading the next page near its end.
/// </summary>
public class PopupContentPageBase : CommunityToolkit.Maui.Views.Popup
{
    public PopupContentPageBase(object viewModel)
    {
        // A null view model leaves the inherited binding context as it was.
        if (viewModel != null)
        {
            base.BindingContext = viewModel;
        }

        if (viewModel is IPopupViewModelBase sized)
        {
            Size = sized.PopupSize;
        }

        Opened += (sender, e) =>
        {
            (viewModel as PopupViewModelBase)?.FollowDisplay(true);
            BindSelCollectionView(this.FindByName<CollectionView>("SelCollectionView"));
            PopupBase_Opened(sender, e);
        };
        Closed += (sender, e) => (viewModel as PopupViewModelBase)?.FollowDisplay(false);
    }

    public virtual void PopupBase_Opened(object sender, PopupOpenedEventArgs e)
    {
    }

    internal static void BindSelCollectionView(CollectionView list)
    {
        // Skipped when there is no such list or its ItemsSource is already set, so a list bound in
        // XAML keeps its own bindings and repeated calls do not rebind.
        if (list == null || list.IsSet(ItemsView.ItemsSourceProperty))
        {
            return;
        }

        list.SelectionMode = SelectionMode.Single;
        list.RemainingItemsThreshold = 2;
        list.SetBinding(ItemsView.ItemsSourceProperty, "SelList");
        list.SetBinding(SelectableItemsView.SelectedItemProperty, "SelectedSelItem", BindingMode.TwoWay);
        // The paths are plain names, so the view model needs SelList, SelectedSelItem and
        // UpdatePageCommand; a missing one simply stays unbound.
        list.SetBinding(ItemsView.RemainingItemsThresholdReachedCommandProperty, "UpdatePageCommand");
    }
}

public class PopupContentPageBase<TViewModel> : PopupContentPageBase
{
    public PopupContentPageBase(TViewModel viewModel) : base(viewModel)
    {
    }

    public new TViewModel BindingContext => (TViewModel)base.BindingContext;
}
