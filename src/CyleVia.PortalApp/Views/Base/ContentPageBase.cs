using CommunityToolkit.Mvvm.DependencyInjection;
using CyleVia.PortalApp.ViewModels;

namespace CyleVia.PortalApp.Views.Base;

/// <summary>
/// A page whose view model is initialized when the page appears; a list named SelCollectionView
/// is bound as in PopupContentPageBase.
/// </summary>
public class ContentPageBase : ContentPage
{
    protected override async void OnAppearing()
    {
        base.OnAppearing();
        PopupContentPageBase.BindSelCollectionView(this.FindByName<CollectionView>("SelCollectionView"));
        if (BindingContext is IViewModelBase viewModel)
        {
            await viewModel.InitializeAsyncCommand.ExecuteAsync(null);
        }
    }
}

public class ContentPageBase<TViewModel> : ContentPageBase where TViewModel : ViewModelBase
{
    public ContentPageBase() : this(Ioc.Default.GetRequiredService<TViewModel>())
    {
    }

    public ContentPageBase(TViewModel viewModel)
    {
        base.BindingContext = viewModel;
    }

    public new TViewModel BindingContext => (TViewModel)base.BindingContext;

    public TViewModel ViewModel => BindingContext;
}
