using CommunityToolkit.Mvvm.ComponentModel;

namespace CyleVia.PortalApp.ViewModels.Models
{
    /// <summary>
    /// An item of a picker or list: an id with the text shown for it.
    /// </summary>
    public partial class PickerM : ObservableObject
    {
        [ObservableProperty]
        private string _id;

        [ObservableProperty]
        private string _value;

        [ObservableProperty]
        private string _title;

        [ObservableProperty]
        private string _otherValue;

        public override string ToString() => Value;
    }
}
