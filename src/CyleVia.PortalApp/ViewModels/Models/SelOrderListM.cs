/*
 * Holds one row's text fields, three width values and a selection flag; the CommunityToolkit
 * generator turns each marked field into a public property that raises change notifications, so
 * bound views update.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyleVia.PortalApp.ViewModels.Models
{
    public partial class SelOrderListM: ObservableObject
    {
        [ObservableProperty]
        public string _product;

        [ObservableProperty]
        public string _result;

        /// <summary>
        /// The generator drops the underscore and capitalizes the first letter, so this becomes the
        /// property PO.
        /// </summary>
        [ObservableProperty]
        public string _pO;

        [ObservableProperty]
        public string _type;

        [ObservableProperty]
        public string _ref;

        [ObservableProperty]
        public string _inspectionNo;

        [ObservableProperty]
        public string _vendor;

        [ObservableProperty]
        public string _date;

        [ObservableProperty]
        public string _status;

        [ObservableProperty]
        public string _inspectionID;

        [ObservableProperty]
        public double _mainDetailWidth;

        [ObservableProperty]
        public double _secondDetailWidth;

        [ObservableProperty]
        public double _detailWidth;

        /// <summary>
        /// Starts false; the generated IsSelected setter notifies only when the value changes.
        /// </summary>
        [ObservableProperty]
        public bool _isSelected;
    }
}
