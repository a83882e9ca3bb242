/*
 * Bindable search command and keyword text for search-capable view models.
 */
using Microsoft.Maui.Controls;

namespace CyleVia.PortalApp.Core.ViewModels
{
    public interface ISearchViewModel
    {
        Command SearchCommand { get; set; }
        string SearchKeywords { get; set; }
    }
}
