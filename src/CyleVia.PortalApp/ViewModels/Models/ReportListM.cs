/*
 * Holds one report row's display values as bindable properties. The toolkit's source generator
 * turns each marked field into a public property that raises change notifications, so a bound view
 * updates whenever a value is set through that property.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows.Input;

namespace CyleVia.PortalApp.ViewModels.Models
{
    public partial class ReportListM : ObservableObject
    {
        [ObservableProperty]
        public string _productPic;
        [ObservableProperty]
        public string _productPicUrl;
        [ObservableProperty]
        public string _inspectionNo;
        [ObservableProperty]
        public string _product;
        [ObservableProperty]
        public string _result;
        [ObservableProperty]
        public Color _resultColor;
        [ObservableProperty]
        public string _pO;
        [ObservableProperty]
        public string  _type;
        [ObservableProperty]
        public string _ref;
        [ObservableProperty]
        public string _vendor;
        [ObservableProperty]
        public string _date;
        [ObservableProperty]
        public string _yourDecision;
        [ObservableProperty]
        public bool _hasDecision;
        [ObservableProperty]
        public string _inspectionID;
        [ObservableProperty]
        public double _mainDetailWidth;
        [ObservableProperty]
        public double _secondDetailWidth;

        /// <summary>
        /// Unlike the generated properties, these two are plain auto-properties, so replacing them
        /// after binding raises no change notification.
        /// </summary>
        public ICommand GoDetailCommand { get; set; }
        public ImageSource ImageSource { get; set; }
    }
}
