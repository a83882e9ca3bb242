/*
 * Bindable search entry pairing an index, an id and a value as generated notifying properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyleVia.PortalApp.ViewModels.Models
{
    public partial class SearchItemM : ObservableObject
    {
        [ObservableProperty]
        private int _index;
        [ObservableProperty]
        private string _id;
        [ObservableProperty]
        private string _value;
    }
}
