/*
 * Drives a popup form that edits one vendor record, held in CurrentItem, with cascading country,
 * province and city pickers. Init gets the item from GetData or GetDataAsync and loads the country
 * list. It then splits the stored pipe-separated location path into province and city ids and
 * selects the matching entry in each list in turn. A PropertyChanged handler reloads the dependent
 * lists when the user picks a country or province, but only while Loading is false. Normalize
 * writes the picker choices back onto CurrentItem and rebuilds its location fields, and Validate
 * reports the first missing required field.
 */
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.Sys;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.ViewModels.Popup
{
    public partial class EditVendorViewModel : EditPopupViewModelBase<SelVendorListM>
    {
        /// <summary>
        /// Supplies the country list, the location lists for provinces and cities, and the
        /// single-location lookup used by Init.
        /// </summary>
        private readonly ISysService _iSysService;

        [ObservableProperty]
        private ObservableCollection<PickerM> _vendorCountryList;

        /// <summary>
        /// Changing this selection outside loading clears the province and city and reloads the
        /// province list.
        /// </summary>
        [ObservableProperty]
        private PickerM _vendorCountry;

        [ObservableProperty]
        private ObservableCollection<PickerM> _vendorProvinceList;

        [ObservableProperty]
        private PickerM _vendorProvince;

        [ObservableProperty]
        private ObservableCollection<PickerM> _vendorCityList;

        [ObservableProperty]
        private PickerM _vendorCity;
        /// <summary>
        /// Validate checks the other-contact fields only when this is true, and Normalize copies it
        /// to IsMoreOther.
        /// </summary>
        [ObservableProperty]
        private bool _hasOtherVendorContact;
        /// <summary>
        /// Init and both commands always set this to the inverse of HasOtherVendorContact.
        /// </summary>
        [ObservableProperty]
        private bool _canAddOtherContact;
        public EditVendorViewModel(INavigationService navigationService,
             ISysService iSysService,
            ISettingService settingService,
            IIdentityService identityService) : base(navigationService, settingService, identityService)
        {
            _iSysService = iSysService;

            // Subscribing to its own change notifications lets each picker selection drive the
            // reload of the next list down.
            PropertyChanged += EditVendorViewModel_PropertyChanged;
        }

        public override async Task Init()
        {
            // Loading stays true until the continuation below runs, so the handler ignores the
            // selections that Init makes while it restores the saved location.
            Loading = true;
            await Task.Delay(1300);
            await Task.Run(async () =>
            {
                SelVendorListM? item = null;
                // The synchronous supplier is tried first, and GetDataAsync is used only when
                // GetData is absent or returns null.
                if (GetData != null) item = GetData.Invoke();
                if (item == null)
                {
                    if (GetDataAsync != null)
                    {
                        item = await GetDataAsync.Invoke();
                    }
                }
                if (item != null)
                {
                    CurrentItem = item;
                    await InitCountryList();
                    if (string.IsNullOrEmpty(CurrentItem.FullLocationId))
                    {
                        // A missing path is looked up from LocationId. If the response fails or
                        // has no data, FullLocationId stays empty and no province or city is
                        // restored.
                        var locationDetail=await _iSysService.GetLocation(CurrentItem.LocationId);
                        if(locationDetail!=null && locationDetail.Ok && locationDetail.Data != null)
                        {
                            CurrentItem.FullLocationId = locationDetail.Data.FullLocationID;
                        }
                    }
                    string province = string.Empty;
                    string city = string.Empty;
                    string region = string.Empty;
                    if (!string.IsNullOrEmpty(CurrentItem.FullLocationId))
                    {
                        // Example: "|12|34|" trims to "12|34", giving province "12", city "34" and
                        // region null. Region is not used afterwards.
                        var locationSplit = CurrentItem.FullLocationId.Trim('|')?.Split('|');
                        province = locationSplit[0];
                        city = locationSplit.Length > 1 ? locationSplit[1] : null!;
                        region = locationSplit.Length > 2 ? locationSplit[2] : null!;
                    }
                    // Only non-empty parts overwrite the stored ProvinceId and CityId, so a path
                    // holding only a province keeps the existing CityId.
                    if (!string.IsNullOrEmpty(province))
                    {
                        CurrentItem.ProvinceId = province;
                    }
                    if (!string.IsNullOrEmpty(city))
                    {
                        CurrentItem.CityId = city;
                    }
                    // If no country matches CountryId, VendorCountry becomes null and the province
                    // list is built empty.
                    if (!string.IsNullOrEmpty(CurrentItem.CountryId) && VendorCountryList.Count > 0)
                    {
                        VendorCountry = VendorCountryList?.FirstOrDefault(c => c.Id == CurrentItem.CountryId);
                        // The async lambda makes ContinueWith return a nested task, and Unwrap
                        // makes this await also wait for the province selection and city load
                        // inside it. The nesting matters because each list must exist before its
                        // entry can be selected, and the city list reads VendorProvince.
                        await InitProvinceList().ContinueWith(async e =>
                        {
                            if (!string.IsNullOrEmpty(CurrentItem.ProvinceId) && VendorProvinceList.Count > 0)
                            {
                                VendorProvince = VendorProvinceList?.FirstOrDefault(c => c.Id == CurrentItem.ProvinceId);
                                await InitCityList().ContinueWith(i =>
                                {
                                    if (!string.IsNullOrEmpty(CurrentItem.CityId) && VendorCityList.Count > 0)
                                    {
                                        VendorCity = VendorCityList?.FirstOrDefault(c => c.Id == CurrentItem.CityId);
                                    }
                                });
                            }
                        }).Unwrap();
                    }

                }
                else
                {
                    // With no item supplied, a blank record is edited and only the country list is
                    // loaded.
                    CurrentItem = new();
                    await InitCountryList();
                }
                // A saved other-contact name means the second contact section opens visible and
                // adding another contact is disabled.
                if (!string.IsNullOrEmpty(CurrentItem.ConOtherEnglishName))
                {
                    HasOtherVendorContact = true;
                    CanAddOtherContact = false;
                }
                else
                {
                    CanAddOtherContact = true;
                    HasOtherVendorContact = false;
                }
            }).ContinueWith(async e =>
            {
                // Runs once the load task finishes, whether it succeeded or threw, so Loading
                // always returns to false; a failure is reported and shown.
                Loading = false;
                if (e.Exception != null)
                {
                    TextHelper.SendSentryException(e.Exception, "");
                    await ShowHelper.Tips("Failed to load the vendor.");
                }
            }).Unwrap();

        }
        private async void EditVendorViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (!this.Loading)
            {
                if (e.PropertyName == nameof(VendorCountry))
                {
                    // Clearing a selection to null changes neither the lists nor the ids on
                    // CurrentItem.
                    if (VendorCountry != null)
                    {
                        // Picking a country clears the old province and city and reloads the
                        // provinces; the city list stays empty until a province is picked.
                        VendorProvince = null;
                        VendorCity = null;
                        await InitProvinceList();
                        await InitCityList();
                        // The id is written only after both reloads finish, and the province and
                        // city ids on CurrentItem keep their old values until new picks are made.
                        CurrentItem.CountryId = VendorCountry?.Id;
                    }
                }
                else if (e.PropertyName == nameof(VendorProvince))
                {
                    if (VendorProvince != null)
                    {
                        // The city is cleared before the reload so that the selection never refers
                        // to an entry from the previous city list.
                        VendorCity = null;
                        await InitCityList();
                        CurrentItem.ProvinceId = VendorProvince?.Id;
                    }
                }
                else if (e.PropertyName == nameof(VendorCity))
                {
                    if (VendorCity != null)
                    {
                        CurrentItem.CityId = VendorCity?.Id;
                    }
                }
            }
        }
        /// <summary>
        /// The options are built in a local list and then assigned as one new collection, so
        /// bindings see a single replacement. A failed or empty response leaves an empty list. Id
        /// holds CountryID as a string, Value the English name and OtherValue CountryName.
        /// </summary>
        private async Task InitCountryList()
        {
            List<PickerM> vendorCountryList = new List<PickerM>();
            var countryList = await _iSysService.GetCountryList(3, "CountryName_En");
            if (countryList != null && countryList.Ok && countryList.Data != null)
            {
                foreach (var item in countryList.Data)
                {
                    vendorCountryList.Add(new PickerM
                    {
                        Id = item.CountryID.ToString(),
                        Value = item.CountryName_En,
                        OtherValue = item.CountryName
                    });
                }
            }
            VendorCountryList = new ObservableCollection<PickerM>(vendorCountryList);
        }
        private async Task InitProvinceList()
        {
            List<PickerM> vendorProvinceList = new List<PickerM>();
            // Provinces are requested only when the country id passes IsInt and converts to a
            // positive number. For example, "0" or no selection gives an empty list.
            if (VendorCountry != null && VendorCountry.Id.IsInt() && Convert.ToInt32(VendorCountry.Id) > 0)
            {
                // The selected country id goes in the second argument.
                var vendorProvinceData = await _iSysService.GetLocationList(-1, Convert.ToInt32(VendorCountry.Id), null, -1, 1);
                if (vendorProvinceData != null && vendorProvinceData.Ok && vendorProvinceData.Data != null)
                {
                    foreach (var item in vendorProvinceData.Data)
                    {
                        vendorProvinceList.Add(new PickerM
                        {
                            Id = item.LocationID.ToString(),
                            Value = item.LocationName_En
                        });
                    }
                }
            }
            VendorProvinceList = new ObservableCollection<PickerM>(vendorProvinceList);
        }
        private async Task InitCityList()
        {
            List<PickerM> vendorCityList = new List<PickerM>();
            // The same guard applies to the province id. With no province selected, as right after
            // a country change, the city list is empty.
            if (VendorProvince != null && VendorProvince.Id.IsInt() && Convert.ToInt32(VendorProvince.Id) > 0)
            {
                // Here the province id goes in the first argument.
                var vendorCityData = await _iSysService.GetLocationList(Convert.ToInt32(VendorProvince.Id), -1, null, -1, -1);
                if (vendorCityData != null && vendorCityData.Ok && vendorCityData.Data != null)
                {
                    foreach (var item in vendorCityData.Data)
                    {
                        vendorCityList.Add(new PickerM
                        {
                            Id = item.LocationID.ToString(),
                            Value = item.LocationName_En
                        });
                    }
                }
            }
            VendorCityList = new ObservableCollection<PickerM>(vendorCityList);
        }
        /// <summary>
        /// Empty override: this view model takes no action on base-class property changes.
        /// </summary>
        public override void EditPopupViewModelBase_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {

        }

        /// <summary>
        /// Empty override: edits to CurrentItem's own properties trigger nothing here.
        /// </summary>
        public override void CurrentItem_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {

        }

        public override async Task Normalize()
        {
            await Task.Run(() =>
            {
                // With no selection, each id and English name is written as null, overwriting any
                // value set earlier.
                CurrentItem.CountryId = VendorCountry?.Id;
                CurrentItem.Country_En = VendorCountry?.Value;
                CurrentItem.CityId = VendorCity?.Id;
                CurrentItem.City_En = VendorCity?.Value;
                CurrentItem.ProvinceId = VendorProvince?.Id;
                CurrentItem.Province_En = VendorProvince?.Value;
                CurrentItem.IsMoreOther = HasOtherVendorContact;
                // The path lists the province and then the city, each followed by '|'. For
                // example, province "12" and city "34" give "12|34|", which Init reads back after
                // trimming.
                System.Text.StringBuilder locationId = new System.Text.StringBuilder();
                if (VendorProvince != null)
                {
                    locationId.Append(VendorProvince.Id);
                    locationId.Append('|');
                    CurrentItem.LocationId = Convert.ToInt32(VendorProvince.Id);
                    CurrentItem.LocationName = VendorProvince.Value + ", " + CurrentItem.Country_En;
                }
                // When a city is picked it overrides the province values, so LocationId and
                // LocationName describe the most specific selection. With neither picked,
                // FullLocationId becomes empty while LocationId keeps its previous value.
                if (VendorCity != null)
                {
                    locationId.Append(VendorCity.Id);
                    locationId.Append('|');
                    CurrentItem.LocationId = Convert.ToInt32(VendorCity.Id);
                    CurrentItem.LocationName = VendorCity.Value + ", " + CurrentItem.Country_En;
                }
                CurrentItem.FullLocationId = locationId.ToString();
            });
        }

        /// <summary>
        /// Checks run in a fixed order and stop at the first failure after showing its tip. Country
        /// is the only location field required; province and city are optional.
        /// </summary>
        public override async Task<bool> Validate()
        {
            if (string.IsNullOrWhiteSpace(CurrentItem.FactoryName_En))
            {
                await ShowHelper.Tips("Vendor name cannot be empty.");
                return false;
            }
            if (string.IsNullOrWhiteSpace(CurrentItem.ConEnglishName))
            {
                await ShowHelper.Tips("Main Contact name cannot be empty.");
                return false;
            }
            if (string.IsNullOrWhiteSpace(CurrentItem.ConTel))
            {
                await ShowHelper.Tips("Main Contact Tel cannot be empty.");
                return false;
            }
            if (string.IsNullOrWhiteSpace(CurrentItem.ConEmail))
            {
                await ShowHelper.Tips("Main Contact email cannot be empty.");
                return false;
            }
            // The three other-contact fields are required only while that section is shown; the
            // other mobile number is never checked.
            if (HasOtherVendorContact)
            {
                if (string.IsNullOrWhiteSpace(CurrentItem.ConOtherEnglishName))
                {
                    await ShowHelper.Tips("Other Contact name cannot be empty.");
                    return false;
                }
                if (string.IsNullOrWhiteSpace(CurrentItem.ConOtherTel))
                {
                    await ShowHelper.Tips("Other Contact Tel cannot be empty.");
                    return false;
                }
                if (string.IsNullOrWhiteSpace(CurrentItem.ConOtherEmail))
                {
                    await ShowHelper.Tips("Other Contact email cannot be empty.");
                    return false;
                }
            }
            if (VendorCountry == null || string.IsNullOrWhiteSpace(VendorCountry.Id))
            {
                await ShowHelper.Tips("Country/Region cannot be empty.");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Shows the second contact section and disables the add button until the contact is
        /// deleted.
        /// </summary>
        [RelayCommand]
        public void AddNewContact()
        {
            HasOtherVendorContact = true;
            CanAddOtherContact = false;
        }
        [RelayCommand]
        public void DeleteOtherContact()
        {
            // Clearing the other-contact name matters beyond this form, because Init decides
            // whether to show the section from ConOtherEnglishName when the record is reopened.
            CurrentItem.ConOtherTel = string.Empty;
            CurrentItem.ConOtherEnglishName = string.Empty;
            CurrentItem.ConOtherEmail = string.Empty;
            CurrentItem.ConOtherMobile = string.Empty;
            HasOtherVendorContact = false;
            CanAddOtherContact = true;
        }
    }
}
