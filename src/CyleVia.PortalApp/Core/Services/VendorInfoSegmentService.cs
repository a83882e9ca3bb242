/*
 * Shows an inspection's vendor (factory) details, lets the user pick another vendor in a popup,
 * and passes the chosen factory id on to a booking input. LoadDetails fills the bound fields from
 * Insp. The PopupSelVendor command builds a fresh selection view model and view, subscribes to its
 * choice event and shows the popup. A choice overwrites the fields and hides the popup, and when
 * the popup task ends the handler is detached and the command is enabled again. Assembling then
 * copies FactoryId into a SetBookingInput.
 */
using CommunityToolkit.Maui.Core.Extensions;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Sentry.Protocol;
using System;
using System.Threading.Tasks;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Popup;

namespace CyleVia.PortalApp.Core.Services
{
    public partial class VendorInfoSegmentService : InspectionSegmentService, IPopupContainerViewModelBase
    {
        private readonly INavigationService navigationService;
        private readonly IServiceProvider serviceProvider;
        public VendorInfoSegmentService(
                INavigationService navigationService,
                IServiceProvider serviceProvider,
                InspectionSegmentServiceConfig config) : base(config)
        {
            // The command can run only while PopupLoading is false, so a second tap cannot open
            // another popup while one is open.
            PopupSelVendor = new(PopupSelVendorAction, (o) => { return !PopupLoading; });
            this.navigationService = navigationService;
            this.serviceProvider = serviceProvider;
        }
        #region popup property

        /// <summary>
        /// The popup currently open, set when it opens and cleared once it has closed;
        /// CloseAllPopup and the choice handler hide this instance.
        /// </summary>
        SelVendorView selVendorView;
        public Command PopupSelVendor { get; set; }


        bool _popupLoading = default;
        public bool PopupLoading
        {
            get => _popupLoading;
            set { _popupLoading = value; OnPropertyChanged(); }
        }
        #endregion

        #region seg property
        [ObservableProperty]
        string _factoryNameEn;
        [ObservableProperty]
        Guid? _factoryId;
        [ObservableProperty]
        string _addressEn;
        [ObservableProperty]
        string _countryName;
        [ObservableProperty]
        string _locationName;
        [ObservableProperty]
        string _contactName;
        [ObservableProperty]
        string _contactMobile;
        [ObservableProperty]
        string _contactTel;
        [ObservableProperty]
        string _contactEmails;
        /// <summary>
        /// Starts true; only LoadDetails changes it, setting it to false.
        /// </summary>
        [ObservableProperty]
        bool _showVendorDetail = true;
        #endregion
        protected override async Task LoadDetails()
        {
            // Runs on a worker thread, so the change notifications for these properties are raised
            // off the main thread.
            await Task.Run(() =>
            {
                FactoryNameEn = Insp.FactoryName_En;
                FactoryId = Insp.FactoryId;
                AddressEn = Insp.FactoryAddress_En;
                CountryName = Insp.FactoryCountry;
                LocationName = Insp.FactoryLocation;
                ContactName = Insp.FactoryContactName;
                ContactMobile = Insp.FactoryMobile;
                ContactTel = Insp.FactoryTel;
                ContactEmails = Insp.FactoryEmail;
                // Only FromSite equal to 1 hides the vendor detail; any other value leaves the
                // flag unchanged.
                if (Insp.FromSite == 1)
                {
                    ShowVendorDetail = false;
                }
            });
        }

        public async Task CloseAllPopup()
        {
            await navigationService.HidePopupAsync(selVendorView);
        }

        private async void PopupSelVendorAction(object obj)
        {
            PopupLoading = true;
            PopupSelVendor.ChangeCanExecute();
            // A new view model is resolved for each opening, so each one has the handler attached
            // only once.
            var vm = serviceProvider.GetRequiredService<SelVendorViewModel>();
            selVendorView = new(vm);
            (selVendorView.BindingContext as SelVendorViewModel).OnFinishedChooise += SelVendorViewModel_OnFinishedChooise;
            // The continuation runs after the popup task completes and may run off the main
            // thread, hence the UI updates below are marshalled back.
            await navigationService.ShowPopupAsync(selVendorView).ContinueWith(async (e) =>
            {
                if (selVendorView != null)
                {
                    (selVendorView.BindingContext as SelVendorViewModel).OnFinishedChooise -= SelVendorViewModel_OnFinishedChooise;
                    selVendorView = null;
                }

                // Clearing PopupLoading before ChangeCanExecute lets the command's predicate
                // report it as runnable again.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    PopupLoading = false;
                    PopupSelVendor.ChangeCanExecute();
                });
            });
        }


        private async void SelVendorViewModel_OnFinishedChooise(object sender, SelVendorListM args)
        {
            if (args is SelVendorListM sv)
            {

                // A FactoryID string that fails IsGuid, such as "abc", leaves FactoryId null
                // rather than throwing.
                FactoryId = ValidataionHelper.IsGuid(sv.FactoryID) ? new Guid(sv.FactoryID) : null;
                FactoryNameEn = sv.FactoryName_En;
                AddressEn = sv.Address_En;
                CountryName = sv.Country_En;
                LocationName = sv.LocationName;
                ContactName = sv.ConEnglishName;
                ContactMobile = sv.ConMobile;
                ContactTel = sv.ConTel;
                ContactEmails = sv.ConEmail;

                (sender as SelVendorViewModel).OnFinishedChooise -= SelVendorViewModel_OnFinishedChooise;
                await navigationService.HidePopupAsync(selVendorView);
            }
        }

        /// <summary>
        /// Has an effect only when obj is a SetBookingInput, which gets FactoryId, null included;
        /// other types are left as they are.
        /// </summary>
        public override void Assembling(ref object obj)
        {
            if (obj is SetBookingInput ip)
                ip.FactoryId = FactoryId;
        }
    }
}
