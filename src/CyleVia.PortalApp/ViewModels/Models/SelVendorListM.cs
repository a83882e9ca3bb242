/*
 * Holds one vendor factory entry for a selectable list: identity, English location names with
 * their ids, a main contact and a second contact, plus view flags and two commands. The
 * CommunityToolkit.Mvvm generator turns each [ObservableProperty] field into a public property
 * that raises PropertyChanged, which is why the class must be partial.
 */
using System;
using System.Windows.Input;
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyleVia.PortalApp.ViewModels.Models
{
    public partial class SelVendorListM : ObservableObject
    {
        /// <summary>
        /// The generated property drops the underscore and capitalises the next letter, so
        /// _factoryID becomes FactoryID; writing the public field directly skips change
        /// notification.
        /// </summary>
        [ObservableProperty]
        public string _factoryID;
        [ObservableProperty]
        public string _factoryName_En;
        [ObservableProperty]
        public string _factoryName;
        [ObservableProperty]
        public string _locationName;
        [ObservableProperty]
        public int _locationId;
        [ObservableProperty]
        public string _fullLocationId;
        [ObservableProperty]
        public string _country_En;
        [ObservableProperty]
        public string _province_En;
        [ObservableProperty]
        public string _city_En;
        [ObservableProperty]
        public string _address_En;
        [ObservableProperty]
        public string _countryId;
        [ObservableProperty]
        public string _provinceId;
        [ObservableProperty]
        public string _cityId;
        [ObservableProperty]
        public string _website;
        /// <summary>
        /// Guid ids stay Guid.Empty until assigned.
        /// </summary>
        [ObservableProperty]
        public Guid _conId;
        [ObservableProperty]
        public string _conEnglishName;
        [ObservableProperty]
        public string _conTel;
        [ObservableProperty]
        public string _conMobile;
        [ObservableProperty]
        public string _conEmail;
        /// <summary>
        /// The second contact repeats the main contact's fields under a ConOther prefix.
        /// </summary>
        [ObservableProperty]
        public Guid _conOtherId;
        [ObservableProperty]
        public string _conOtherEnglishName;
        [ObservableProperty]
        public string _conOtherTel;
        [ObservableProperty]
        public string _conOtherMobile;
        [ObservableProperty]
        public string _conOtherEmail;
        [ObservableProperty]
        public bool _isSelected;
        [ObservableProperty]
        public bool _isMore;
        [ObservableProperty]
        public bool _isMoreOther;
        [ObservableProperty]
        public string _detailWidth;
        /// <summary>
        /// Starts true while _isShowDetail starts false; nothing in this class keeps the two flags
        /// in step.
        /// </summary>
        [ObservableProperty]
        public bool _isNotShowDetail=true;
        [ObservableProperty]
        public bool _isShowDetail;
        [ObservableProperty]
        public bool _isEdit;
        [ObservableProperty]
        public bool _canEdit;
        [ObservableProperty]
        public double _lineWidth;

        /// <summary>
        /// Plain auto-properties with no change notification, so a command assigned after the view
        /// binds is not picked up.
        /// </summary>
        public ICommand EditVendorCommand { get; set; }
        public ICommand MoreVendorCommand { get; set; }
    }
}
