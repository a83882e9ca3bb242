/*
 * Observable row holding an email, enabled and delete flags, an id and a send type. Choosing
 * SendEmailTypeItem copies its Value into SendType.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyleVia.PortalApp.ViewModels.Models
{
    public partial class SendCopyToM : ObservableObject
    {
        [ObservableProperty] public string _sendEmail;
        [ObservableProperty] public bool _isEnabled = true;
        [ObservableProperty] public bool _hasDelete;
        [ObservableProperty] public string _id;
        [ObservableProperty] public string _sendType;
        [ObservableProperty] public PickerM _sendEmailTypeItem;
        public SendCopyToM()
        {
            PropertyChanged += SendCopyToM_PropertyChanged;
        }

        private void SendCopyToM_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A null item sets SendType to null. Setting SendType directly is allowed but is
            // overwritten on the next item change.
            if (e.PropertyName== nameof(SendEmailTypeItem)) SendType = SendEmailTypeItem?.Value;
        }
    }
}
