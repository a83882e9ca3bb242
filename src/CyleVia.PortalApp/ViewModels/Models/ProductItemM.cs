/*
 * A selectable product tile; the toolkit generates a change-notifying property for each field:
 * Icon, Abbr, Title, Detail and IsSeleted.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyleVia.PortalApp.ViewModels.Models
{
    public partial class ProductItemM : ObservableObject
    {
        [ObservableProperty] public string _icon;
        [ObservableProperty] public string _abbr;
        [ObservableProperty] public string _title;
        [ObservableProperty] public string _detail;
        [ObservableProperty] public bool _isSeleted;
    }
}
