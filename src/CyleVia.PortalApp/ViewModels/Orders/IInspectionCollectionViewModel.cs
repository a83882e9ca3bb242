/*
 * Exposes an asynchronous add command that takes a string argument.
 */
namespace CyleVia.PortalApp.ViewModels.Orders;

internal interface IInspectionCollectionViewModel
{
    CommunityToolkit.Mvvm.Input.IAsyncRelayCommand<string> AddCommand { get; }
}
