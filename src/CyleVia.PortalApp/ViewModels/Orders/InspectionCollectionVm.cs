/*
 * Backs a page offering two groups of bookable services, inspections and supplier evaluations,
 * each shown as an expandable item, and keeps at most one item expanded across both groups at a
 * time. The constructor builds both collections and subscribes to every item's property changes,
 * so expanding one item collapses the rest. Choosing a service runs the add command, which sends
 * signed-in users to the inspection editor and other users to the guest editor, passing the
 * service type. For users who are not signed in, a choice popup can be shown; its result either
 * hides it and starts login or just hides it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.Views.Popup;

namespace CyleVia.PortalApp.ViewModels.Orders;

public partial class InspectionCollectionVm : ViewModelBase, IInspectionCollectionViewModel
{   private readonly IServiceProvider serviceProvider;
    /// <summary>
    /// The most recently shown choice popup, shared by the choice handler and Dismisspopup; it
    /// stays null until Triggerpopup runs for a user who is not signed in.
    /// </summary>
    private SelNewBookingView selNewBookingViewPage;
    public InspectionCollectionVm(IAppEnvironmentService appEnvironmentService,
                                  INavigationService navigationService,
                                  ISettingService settingService,
                                  IIdentityService identityService,
                                  IServiceProvider serviceProvider)
        : base(navigationService, settingService, identityService, false)
    {
        this.serviceProvider = serviceProvider;
        // Five inspection services; each Sid is the key for that service.
        var inspectionItems = new List<InspectionItemM>()
        {
                new InspectionItemM() { Title = "Pre-Shipment Inspection", Sid = "PSI",
                    Info = "A Pre-Shipment Inspection (PSI) is usually carried out when the production is at least 80% packed and 100% production finished. You may define your own production and packing status request in the booking form if you have different requirements." +
                             " If you prefer an inspection during the production process, you may create a new booking for a Production Monitoring."},
                new InspectionItemM() { Title = "Production Monitoring", Sid = "PM",
                    Info = "During the Production Monitoring, V-Trust inspectors will monitor the production, confirm the schedule, supervise the factory's internal quality control, " +
                    "conduct random inspections of raw materials, semi-finished and finished products and send a detailed report to you every day."},
                new InspectionItemM() { Title = "During Production Inspection", Sid = "DPI",
                    Info = "A During Production Inspection (DPI) is usually carried out when the production is about 10 ~ 80% finished. You may define your own production and packing status request in the booking form if you have different requirements. " +
                            "If you prefer an inspection after the production is finished, you may create a new booking for a Pre-Shipment Inspection."},
                new InspectionItemM() { Title = "Full Inspection", Sid = "FI",
                    Info = "A full inspection (FI) will involve checking all the goods one by one, so the number of man-days required is usually higher than for a random inspection."},
                new InspectionItemM() { Title = "Container Loading Supervision", Sid = "CLS",
                    Info = "During a container loading supervision (CLS), V-Trust’s inspector monitors the loading process, verifying product quantity, container condition and ensuring the proper handling of your cargo. Quality spot-checks are performed before loading but only on limited samples, so this check is not as detailed as a Pre-Shipment Inspection."},
                };
        // The last entry has no description, so its HasInfo is false and its Info is empty.
        var supplierEvaluationItems = new List<InspectionItemM>()
        {
                new InspectionItemM() { Title = "Factory Audit", Sid = "FA", Info = "A Factory Audit can uncover problems before production so you have an exact understanding of your supplier’s capabilities, systems, management and operating procedures."},
                new InspectionItemM() { Title = "Simple Factory Audit", Sid = "FAS", Info = "A Simple Factory Audit's main purpose is to visit the factory and check if it really exists. The auditor will check and verify the factory's business license, human resources and workshop production facilities."},
                new InspectionItemM() { Title = "General Social Compliance Audit", Sid = "SA", Info = "This audit focuses on the following areas: health and safety, discrimination, disciplinary practices, working hours, compensation, management practices, forced labor, freedom of association, and child labor laws."},
                new InspectionItemM() { Title = "Sedex Smeta Audit", Sid = "SAS", Info = "", HasInfo=false}
        };

        InspectionList = new ObservableCollection<InspectionItemM>(inspectionItems);
        SupplierEvaluationInspectionList = new ObservableCollection<InspectionItemM>(supplierEvaluationItems);

        // Only the items created here are subscribed; items added to the collections later would
        // not take part in the single-expanded rule.
        foreach (var item in InspectionList)
        {
            item.PropertyChanged += Item_PropertyChanged;
        }
        foreach (var item in SupplierEvaluationInspectionList)
        {
            item.PropertyChanged += Item_PropertyChanged;
        }
    }
    /// <summary>
    /// Runs when any item raises a property change, but it acts only on changes to IsExpanded.
    /// </summary>
    private void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == nameof(InspectionItemM.IsExpanded))
        {
            var item = sender as InspectionItemM;
            // The collapse pass runs only on expansion. Setting the other items to false raises
            // this handler again, but those calls stop here, so the loops do not recurse further.
            if (item.IsExpanded)
            {
                // Both collections are swept, so expanding an inspection also collapses an open
                // supplier evaluation, and the reverse.
                foreach (var otherItem in InspectionList)
                {
                    if (otherItem != sender)
                    {
                        otherItem.IsExpanded = false;
                    }
                }
                foreach (var otherItem in SupplierEvaluationInspectionList)
                {
                    if (otherItem != sender)
                    {
                        otherItem.IsExpanded = false;
                    }
                }
            }
        }
    }
    /// <summary>
    /// The toolkit generates a public InspectionList property with change notification from this
    /// field. The constructor assigns it through that property.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<InspectionItemM> _inspectionList;
    [ObservableProperty]
    private ObservableCollection<InspectionItemM> _supplierEvaluationInspectionList;

    /// <summary>
    /// The toolkit exposes this as AddCommand, and the command parameter arrives as serviceType.
    /// </summary>
    [RelayCommand]
    public async Task AddAsync(string serviceType)
    {
        await IsBusyFor(async () =>
        {
            await Task.Delay(10);
            // serviceType must be an EnumServiceType member name or a numeric string. Any other
            // value makes Enum.Parse throw inside the busy wrapper. The parsed value is passed to
            // the editor as an int.
            int type = (int)Enum.Parse(typeof(EnumServiceType), serviceType);
            if (IsAuthenticated)
            {
                // An empty id is passed with the type when a new booking is opened for an
                // authenticated user.
                await NavigationService.NavigateToAsync(nameof(ViewNames.EditInspectionPage), new Dictionary<string, object> { {"id", string.Empty }, { "type", type } });
            }
            else
            {
                // Guests get a separate editor and only the type parameter.
                await NavigationService.NavigateToAsync(nameof(ViewNames.EditGuestInspectionPage), new Dictionary<string, object> { { "type", type } });
            }
        });
    }
    /// <summary>
    /// 顯示選擇頁
    /// </summary>
    public async Task Triggerpopup()
    {
        // Signed-in users get no popup and this method returns without doing anything.
        if (!IsAuthenticated)
        {
            //顯示選擇頁
            selNewBookingViewPage = serviceProvider.GetRequiredService<SelNewBookingView>();
            // The handler is attached before the popup is shown, so a choice made at any point
            // while it is open is caught.
            selNewBookingViewPage.OnFinishedChooise += PopupPage_OnFinishedChooise;
            // The await covers the continuation, so the handler is detached before this method
            // completes. This keeps the popup instance from calling back into this view model
            // afterwards.
            await NavigationService.ShowPopupAsync(selNewBookingViewPage).ContinueWith(c =>
            {
                selNewBookingViewPage.OnFinishedChooise -= PopupPage_OnFinishedChooise;
            });
        }

    }
    /// <summary>
    /// Handles a string result from the popup. Choice strings other than the two below are ignored
    /// and leave the popup open.
    /// </summary>
    private async void PopupPage_OnFinishedChooise(object sender, string e)
    {
        if (e == "LogIn_Book")
        {
            await NavigationService.HidePopupAsync(selNewBookingViewPage);
            // The popup is hidden before login starts, so the login flow does not run underneath
            // it.
            await PerformLogin();
        }
        else if (e == "Guest_Booking")
        {
            await NavigationService.HidePopupAsync(selNewBookingViewPage);
        }
    }
    /// <summary>
    /// Hides the last popup shown. It does nothing if no popup was ever created.
    /// </summary>
    public async Task Dismisspopup()
    {
        if (selNewBookingViewPage != null)
            await NavigationService.HidePopupAsync(selNewBookingViewPage);
    }
}
