/*
 * Observable entry with an id, title and content. Its IsRequired flag starts as true unless set
 * otherwise.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyleVia.PortalApp.ViewModels.Models
{
    public partial class TextM : ObservableObject
    {
        [ObservableProperty] public string _id;
        [ObservableProperty] public string _content;
        [ObservableProperty] public string _title;
        [ObservableProperty] public bool _isRequired=true;
    }
}
