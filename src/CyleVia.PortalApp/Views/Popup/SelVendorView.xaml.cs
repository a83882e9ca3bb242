using CommunityToolkit.Maui.Views;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Popup;

public partial class SelVendorView : PopupContentPageBase<SelVendorViewModel>
{
    public event EventHandler<String>? OnFinishedChooise;

    /// <summary>
    /// Hands the view model to the base page before InitializeComponent loads the XAML layout.
    /// </summary>
    public SelVendorView(SelVendorViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }

    /// <summary>
    /// Re-reads BindingContext on each access.
    /// </summary>
    private SelVendorViewModel SelVendorViewModel => BindingContext;

    /// <summary>
    /// Handles the popup's opened event; because it is async void, it returns at the first await,
    /// so the caller cannot tell when Init finishes or catch its exceptions.
    /// </summary>
    public override async void PopupBase_Opened(System.Object? sender, CommunityToolkit.Maui.Core.PopupOpenedEventArgs e)
    {
        await SelVendorViewModel.Init();
    }

    void TapGestureRecognizer_Tapped(System.Object sender, TappedEventArgs e)
    {
    }
}
