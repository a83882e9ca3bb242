/*
 * Holds the bindable state of one attachment row: identifiers, name, path, size, upload progress
 * and error text, plus download and delete commands. CommunityToolkit generates a notifying
 * property for each marked field.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows.Input;

namespace CyleVia.PortalApp.Models.ViewModels
{
    public partial class BookingProAttachModel : ObservableObject
    {
        /// <summary>
        /// Assign through the generated property, such as Id, not the public field, or bindings
        /// miss the change.
        /// </summary>
        [ObservableProperty]
        public string _id;
        [ObservableProperty]
        public string _uploadId;
        [ObservableProperty]
        public string _name;
        [ObservableProperty]
        public string _path;
        [ObservableProperty]
        public string _fileSize;
        [ObservableProperty]
        public string _uploadProgressText;
        [ObservableProperty]
        public double _uploadProgressNum;
        [ObservableProperty]
        public string _errorMsg;
        /// <summary>
        /// Nothing here updates this flag when ErrorMsg changes, so callers set both.
        /// </summary>
        [ObservableProperty]
        public bool _hasErrorMsg;
        /// <summary>
        /// These commands raise no change notification, so assign them before the view binds.
        /// </summary>
        public ICommand IDowmloadProCommand { get; set; }
        public ICommand IDeleteProCommand { get; set; }
    }
}
