using CyleVia.PortalApp.ViewModels.Orders;

namespace CyleVia.PortalApp.Views.Orders;

/// <summary>
/// The catalogue of services to book, bound to the page's IInspectionCollectionViewModel. Book
/// raises OnFinishedChooise with the service's Sid (a popup host closes itself on it), then runs
/// the view model's AddCommand with that Sid.
/// </summary>
public partial class InspectionCollectionView : ContentView
{
    public event EventHandler<string> OnFinishedChooise;

    public InspectionCollectionView()
    {
        InitializeComponent();
    }

    private async void Book_Clicked(object sender, EventArgs e)
    {
        var sid = (sender as Button)?.CommandParameter as string;
        if (string.IsNullOrEmpty(sid))
        {
            return;
        }

        OnFinishedChooise?.Invoke(this, sid);
        if (BindingContext is IInspectionCollectionViewModel viewModel)
        {
            await viewModel.AddCommand.ExecuteAsync(sid);
        }
    }
}
