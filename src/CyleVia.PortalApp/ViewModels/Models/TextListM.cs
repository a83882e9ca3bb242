/*
 * Observable item with an id, text and flags. The toolkit generates a public notifying property
 * for each underscored field.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyleVia.PortalApp.ViewModels.Models
{
    public partial class TextListM : ObservableObject
    {
        [ObservableProperty] public string _id;
        [ObservableProperty] public string _text;
        [ObservableProperty] public bool _hasDelete;
        [ObservableProperty] public string _corlWidth;
        [ObservableProperty] public bool _isEdit;
    }
}
