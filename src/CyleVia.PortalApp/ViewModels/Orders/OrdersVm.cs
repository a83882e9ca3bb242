/*
 * Drives a list page of bookings or reports, with search filters, paging and a popup for starting
 * a new booking. InitializeAsync fills the filter option lists. Setting InspType, which is bound
 * to the "type" query parameter, resets the filters, picks the report or booking endpoint and
 * loads page 1 into Orders. The PropertyChanged handler links everything: a date-range choice
 * rewrites StartDate, EndDate and Dates, and any filter change re-raises the derived query strings
 * and FilterCount. UpdateKeyAsync reloads from page 1, and UpdatePageAsync appends the next page
 * while pages remain.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Models.Users;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Inspections;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.User;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Views.Popup;
using VControl.Controls;
using CommunityToolkit.Maui.ApplicationModel;
using CyleVia.PortalApp.Controls;
using Microsoft.Maui.Controls;
using Microsoft.Extensions.DependencyInjection;

namespace CyleVia.PortalApp.ViewModels.Orders
{
    [QueryProperty(nameof(InspType), "type")]
    public partial class OrdersVm : ViewModelBase
    {
        /// <summary>
        /// Used only by NewBookingAsync, which resolves a new popup page from it on each call.
        /// </summary>
        private readonly IServiceProvider serviceProvider;
        private readonly ISettingService _settingService;
        private readonly IInspectionService _inspService;
        private readonly IUserService _userService;

        /// <summary>
        /// Holds the popup opened by the latest NewBookingAsync so that PopupPage_OnFinishedChooise
        /// hides that same instance.
        /// </summary>
        InspectionCollectionPopupPage inspectionCollectionPopupPage;

        /// <summary>
        /// Total record count reported by the server for the current query.
        /// </summary>
        [ObservableProperty]
        int _count = 0;
        /// <summary>
        /// Number of pages for the current query, at 10 records per page; UpdatePageAsync stops
        /// once Indexs reaches it.
        /// </summary>
        [ObservableProperty]
        int _indexCount = 0;
        /// <summary>
        /// Set true in the constructor and cleared only after a load that returns data.
        /// </summary>
        [ObservableProperty]
        bool _isRefreshing = false;

        /// <summary>
        /// The first entry, Id "all", stands for no decision filter; FilterCount and
        /// ClientConclusion both treat it that way.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<SearchItemM> _decisionList;
        [ObservableProperty]
        private SearchItemM _selectedDecision;

        [ObservableProperty]
        private OrderListM _bookingListSelected;

        [ObservableProperty]
        private ObservableCollection<SearchItemM> _serviceTypeList;
        /// <summary>
        /// The three Selected*List collections are created once in the constructor and hooked to
        /// CollectionChanged. _ResetSearch clears them in place rather than replacing them, so
        /// those subscriptions stay attached.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<SearchItemM> _selectedServiceTypeList;

        [ObservableProperty]
        private ObservableCollection<SearchItemM> _resultList;
        [ObservableProperty]
        private ObservableCollection<SearchItemM> _selectedResultList;

        [ObservableProperty]
        private PickerM _vendorSelected;
        [ObservableProperty]
        private ObservableCollection<PickerM> _vendorList;

        [ObservableProperty]
        private PickerM _bookedBySelected;
        [ObservableProperty]
        private ObservableCollection<PickerM> _bookedByList;

        [ObservableProperty]
        private ObservableCollection<SearchItemM> _statusList;
        [ObservableProperty]
        private ObservableCollection<SearchItemM> _selectedStatusList;

        /// <summary>
        /// StartDate and EndDate bound the query; null means no bound and is sent as an empty
        /// string.
        /// </summary>
        [ObservableProperty]
        private DateTime? _startDate;
        [ObservableProperty]
        private DateTime? _endDate;

        //DateRange
        [ObservableProperty]
        public ObservableCollection<SearchItemM>? _dateRangeList;
        [ObservableProperty]
        private SearchItemM? _selectedDate;

        /// <summary>
        /// Written by LoadBookedByList and read by LoadStatusList, so InitializeAsync must run them
        /// in that order.
        /// </summary>
        bool hasBookingBy = false;

        bool loadError = false;
        /// <summary>
        /// Holds the two view choices; their Ids "1" and "2" are the values compared against
        /// InspType.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<IRadioButtonModel> _inspTypeList;

        /// <summary>
        /// Filled from the "type" query parameter; a change triggers a filter reset and a reload in
        /// OrdersVm_PropertyChanged.
        /// </summary>
        [ObservableProperty]
        private string _inspType;
        [ObservableProperty]
        private bool _isReportsView = false;


        [ObservableProperty]
        string? _month = "";

        /// <summary>
        /// The 1-based number of the last page requested; it is reset to 1 before each fresh load.
        /// </summary>
        [ObservableProperty]
        int _indexs = 1;

        /// <summary>
        /// Search keyword sent as KeyWord; null is sent as an empty string.
        /// </summary>
        [ObservableProperty]
        string? _selKey = "";
        /// <summary>
        /// Accumulates rows across pages, because LoadDataAsync appends, so callers clear it before
        /// loading page 1.
        /// </summary>
        [ObservableProperty]
        private ObservableCollectionExt<OrderListM> _orders = [];

        [ObservableProperty]
        private ObservableCollection<DateTime> _dates = [];

        [ObservableProperty]
        public bool _showMoreDateBtn = true;

        public OrdersVm(IAppEnvironmentService appEnvironmentService, INavigationService navigationService, ISettingService settingService, IIdentityService identityService,
            IInspectionService inspService, IUserService userService, IServiceProvider serviceProvider)
            : base(navigationService, settingService, identityService, true)
        {
            _settingService = settingService;
            _inspService = inspService;
            _userService = userService;
            this.serviceProvider = serviceProvider;

            this.IsRefreshing = true;
            // Subscribed first so that the assignments below already pass through the handler.
            // None of them is InspType or SelectedDate, so they start no load and at most re-raise
            // the derived filter properties.
            this.PropertyChanged += OrdersVm_PropertyChanged;

            this.Count = 0;
            this.IndexCount = 0;
            this.SelKey = "";

            #region

            this.InspTypeList = new ObservableCollection<IRadioButtonModel>()
                                        {
                                            new RadioButtonModel { Id = "1", Value = "Bookings" },
                                            new RadioButtonModel { Id = "2", Value = "Reports" }
                                        };


            this.SelectedStatusList = new ObservableCollection<SearchItemM>();
            // All three selection lists share one handler, so adding or removing any item
            // refreshes the FilterCount badge.
            this.SelectedStatusList.CollectionChanged += SelectedList_CollectionChanged;

            this.SelectedResultList = new ObservableCollection<SearchItemM>();
            this.SelectedResultList.CollectionChanged += SelectedList_CollectionChanged;

            this.SelectedServiceTypeList = new ObservableCollection<SearchItemM>();
            this.SelectedServiceTypeList.CollectionChanged += SelectedList_CollectionChanged;
            #endregion
        }

        #region
        /// <summary>
        /// Only a GUID-shaped Id is returned, so the "- Unselect -" entry with Id "" yields an
        /// empty string, meaning no vendor filter.
        /// </summary>
        public string Vendor
        {
            get
            {
                if (this.VendorSelected != null && ValidataionHelper.IsGuid(this.VendorSelected.Id))
                {
                    return this.VendorSelected.Id;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// The "myself only" entry has Id "0" and yields 0. An Id that ValidataionHelper.IsInt
        /// rejects yields -1, which LoadDataAsync sends as -100.
        /// </summary>
        public int SubUserId
        {
            get
            {
                if (this.BookedBySelected != null && ValidataionHelper.IsInt(this.BookedBySelected.Id))
                {
                    return Convert.ToInt32(this.BookedBySelected.Id);
                }
                else
                {
                    return -1;
                }
            }
        }
        /// <summary>
        /// Joins the selected Ids with commas; for example, picking PSI then DPI gives "1236,1245".
        /// </summary>
        public string ServiceTypeIds
        {
            get => string.Join(',', SelectedServiceTypeList?.Select(c => c.Id));
        }
        public string Status
        {
            get => string.Join(',', SelectedStatusList?.Select(c => c.Id));
        }
        public string Conclusions
        {
            get => string.Join(',', SelectedResultList?.Select(c => c.Id));
        }
        /// <summary>
        /// The "all" entry and a null selection both map to an empty string, so no decision filter
        /// is sent.
        /// </summary>
        public string ClientConclusion
        {
            get
            {
                if (SelectedDecision != null && SelectedDecision.Id != "all")
                {
                    return SelectedDecision.Id;
                }
                else
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Counts the active filters for a badge. For example, Approved plus two statuses plus a
        /// start date only gives 1 + 0 + 2 + 0 + 1 + 0 = 4. The sum is null if any of the three
        /// selection lists is null.
        /// </summary>
        public int? FilterCount
        {
            get
            {
                int notAllPick = (SelectedDecision != null && SelectedDecision != DecisionList?.FirstOrDefault()) ? 1 : 0;
                return notAllPick + SelectedResultList?.Count() + SelectedStatusList?.Count() + SelectedServiceTypeList?.Count() + (StartDate != null ? 1 : 0) + (EndDate != null ? 1 : 0);
            }
        }


        private void SelectedList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(FilterCount));
        }

        /// <summary>
        /// This async void handler awaits the load for InspType changes, so exceptions it raises
        /// outside LoadDataAsync's own catch are not observed by the setter.
        /// </summary>
        private async void OrdersVm_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(this.SelectedDate))
            {
                // Setting StartDate and EndDate here re-enters this handler through the filter
                // branch. For "Customized" and null, UpdateDateTime behaves differently: null
                // clears both dates, while "Customized" leaves them unchanged.
                UpdateDateTime(SelectedDate);

                if (StartDate != null && EndDate != null)
                {
                    // Builds one entry per day, including both ends. "Today" gives one entry, and
                    // "Last3" gives three, from three days ago to yesterday.
                    List<DateTime> lstDate = new List<DateTime>();

                    var start = (DateTime)StartDate;
                    while (start <= EndDate)
                    {
                        lstDate.Add(start);
                        start = start.AddDays(1);
                    }

                    Dates = new ObservableCollection<DateTime>(lstDate);
                }
                else
                {
                    Dates = new ObservableCollection<DateTime>();
                }
            }
            else if (e.PropertyName == nameof(this.InspType))
            {
                // Resets the filters before loading, so switching between bookings and reports
                // always starts from default filters.
                _ResetSearch();

                IsReportsView = InspType == "2"; // Reports

                //Load data after finish the selections
                this.Indexs = 1;
                // Cleared because LoadDataAsync appends to Orders rather than replacing it.
                this.Orders.Clear();
                await this.LoadDataAsync(StartDate, EndDate, ServiceTypeIds, Conclusions, ClientConclusion, Vendor, SubUserId, Status);
            }

            // The derived getters have no backing fields, so bindings to them only refresh when
            // their names are raised here after one of their inputs changes.
            if (e.PropertyName == nameof(this.StartDate) || e.PropertyName == nameof(this.EndDate) ||
                e.PropertyName == nameof(this.VendorSelected) || e.PropertyName == nameof(this.BookedBySelected) ||
                e.PropertyName == nameof(this.SelectedServiceTypeList) ||
                e.PropertyName == nameof(this.SelectedStatusList) || e.PropertyName == nameof(this.SelectedResultList) || e.PropertyName == nameof(this.SelectedDecision))
            {
                this.OnPropertyChanged(nameof(this.Vendor));
                this.OnPropertyChanged(nameof(this.SubUserId));
                this.OnPropertyChanged(nameof(this.ServiceTypeIds));
                this.OnPropertyChanged(nameof(this.Status));
                this.OnPropertyChanged(nameof(this.Conclusions));
                this.OnPropertyChanged(nameof(this.ClientConclusion));
                this.OnPropertyChanged(nameof(this.FilterCount));
            }
        }
        #endregion

        /// <summary>
        /// Takes the first and last picked dates as the bounds, so the order of Dates matters. It
        /// then selects the first range entry, "Customized". Through the handler, that keeps the
        /// bounds and rebuilds Dates as a continuous run of days between them. An empty pick clears
        /// the selection, which in turn clears both bounds.
        /// </summary>
        [RelayCommand]
        public void DateRangeSelectionChanged()
        {
            if (Dates != null)
            {
                if (Dates.Any())
                {
                    if (Dates.Count > 0)
                    {
                        StartDate = Dates?.FirstOrDefault();
                        EndDate = Dates?.LastOrDefault();
                    }
                    SelectedDate = DateRangeList?.FirstOrDefault();
                }
                else
                {
                    SelectedDate = null;
                    Dates = new ObservableCollection<DateTime>();
                }
            }
        }
        /// <summary>
        /// Fills only the filter options; the order list itself loads when InspType is set.
        /// LoadBookedByList must finish before LoadStatusList because it sets hasBookingBy.
        /// </summary>
        public override async Task InitializeAsync()
        {
            LoadServiceTypeList();
            LoadResultList();
            LoadDecisionList();

            await LoadVendorList();
            await LoadBookedByList();
            await LoadStatusList();
            LoadDateRangeList();
        }


        /// <summary>
        /// Appends one page of results to Orders and updates the paging totals. The index argument
        /// is the 1-based page number.
        /// </summary>
        private async Task LoadDataAsync(DateTime? startDate, DateTime? endDate, string? serviceTypeIds, string? conclusions, string? clientConclusion, string vendor, int subUserId, string status, int index = 1)
        {
            await IsBusyFor(async () =>
            {
                try
                {
                    // Dates are sent as yyyy-MM-dd with the time of day dropped; a SubUserId of -1
                    // becomes -100.
                    var getInspPageInput = new GetInspPageInput
                    {
                        KeyWord = this.SelKey ?? "",
                        StartDate = startDate?.ToString("yyyy-MM-dd") ?? "",
                        EndDate = endDate?.ToString("yyyy-MM-dd") ?? "",
                        ServiceTypeIds = serviceTypeIds ?? "",
                        Conclusions = conclusions ?? "",
                        ClientConclusion = clientConclusion ?? "",
                        Vendor = vendor ?? "",
                        SubUserID = subUserId == -1 ? -100 : subUserId, // -100: all
                        BookingStatus = status ?? ""
                    };

                    HttpPageResult<InspectionList> httpResult;
                    if (this.IsReportsView)
                        httpResult = await _inspService.GetReportPage(getInspPageInput, index: index);
                    else
                        httpResult = await _inspService.GetBookingPage(getInspPageInput, index: index);

                    // A failure with ErrorLevel.None returns silently, leaving Orders, loadError
                    // and IsRefreshing unchanged.
                    if (!httpResult.Ok && httpResult.ErrorLevel == ErrorLevel.None)
                    {
                        return;
                    }
                    // A failure that carries a message shows that message and keeps the existing
                    // rows.
                    if (!httpResult.Ok && !string.IsNullOrWhiteSpace(httpResult.Msg))
                    {
                        await this.AlertErrorAsync(httpResult.Msg);
                        loadError = true;
                        return;
                    }

                    // Also reached by a failed result whose Msg is blank; missing Data or Result
                    // shows a generic alert.
                    if (httpResult == null || httpResult.Data == null || httpResult.Data.Result == null)
                    {
                        await this.AlertErrorAsync("Data is empty");
                        loadError = true;
                        return;
                    }

                    loadError = false;

                    // Each row is shaped for display: the product name is cut to 85 characters and
                    // the reference and vendor to 30.
                    foreach (var o in httpResult.Data.Result)
                    {
                        var isEditable = InspectionHelper.AppCanEditRole(o.FormType, o.ServiceTypeID);
                        this.Orders.Add(new OrderListM()
                        {
                            Product = TextHelper.ShortTitle(o.ProductName, 85),
                            Type = o.ServiceTypeAbbr,
                            PO = InspectionHelper.GetPoAndServiceInfo(o.OrderNo, o.ServiceTypeID),
                            InspectionNo = o.InspectionNo,
                            Ref = TextHelper.ShortNoTitle(InspectionHelper.ShowYourRefOrPONo(o.ClientReference, o.OrderNo, o.IsOldData), 30),
                            Vendor = TextHelper.ShortTitle(o.FactoryName_En, 30),
                            Date = InspectionHelper.ShowInspectionDateString(o.InspectionDate, o.MisStartDate, o.RunningStatus),
                            Status = InspectionHelper.GetRunningStatusNameForList(o.RunningStatus, o.IsCanceled, o.InspectionID, o.OtherInfo),
                            InspectionID = o.InspectionID.ToString(),
                            ProductPicUrl = o.ProductPicUrl,
                            Result = InspectionHelper.GetConclusionForListNew(o.Conclusion),
                            ResultColor = InspectionHelper.GetConclusionColorForListNew(o.Conclusion),

                            YourDecision = InspectionHelper.GetDecision(o.ClientConclusion, o.ServiceTypeID),
                            HasDecision = InspectionHelper.HasDecision(o.ServiceTypeID),
                        });
                    }

                    this.Count = httpResult.Data.RecordCount;
                    // Assumes pages of 10 records; for example, 25 records gives Ceiling(2.5) = 3
                    // pages, and 0 records gives 0.
                    this.IndexCount = Convert.ToInt32(Math.Ceiling(httpResult.Data.RecordCount / 10.0));

                    this.IsRefreshing = false;
                }
                catch (Exception ex)
                {
                    // Any exception during the request or mapping is reported through TextHelper
                    // and shown as an alert on the main thread.
                    TextHelper.SendSentryException(ex, "");
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                      {
                          await Shell.Current.DisplayAlert("", "Failed to obtain booking list.", "ok");
                      });
                }
            });
        }
        /// <summary>
        /// These Ids are what ServiceTypeIds sends, joined with commas.
        /// </summary>
        private void LoadServiceTypeList()
        {
            var lst = new List<SearchItemM>()
            {
                new SearchItemM (){Id= "1236",Value="PSI"},
                new SearchItemM (){Id= "1245",Value="DPI"},
                new SearchItemM (){Id= "1241",Value="CLS"},
                new SearchItemM (){Id= "1425",Value="FI"},
                new SearchItemM (){Id= "4190",Value="BI"},
                new SearchItemM (){Id= "1243",Value="FA"},
                new SearchItemM (){Id= "1431",Value="FAS"},
                new SearchItemM (){Id= "157",Value="SA"},
                new SearchItemM (){Id= "1423",Value="PM"},
            };

            ServiceTypeList = new ObservableCollection<SearchItemM>(lst);
        }
        /// <summary>
        /// These lowercase Ids, including "passed (conditional)" with its space, are sent as
        /// Conclusions.
        /// </summary>
        private void LoadResultList()
        {
            var lst = new List<SearchItemM>()
			{
				new SearchItemM (){Id= "passed",Value="Passed"},
				new SearchItemM (){Id= "passed (conditional)",Value="Passed (C)"},
				new SearchItemM (){Id= "failed",Value="Failed"},
				new SearchItemM (){Id= "pending",Value="Pending"},
				new SearchItemM (){Id= "abortive",Value="Abortive"}
			};
            ResultList = new ObservableCollection<SearchItemM>(lst);
        }
        /// <summary>
        /// The "- Unselect -" entry is added only when the request succeeds. On failure the list is
        /// empty and VendorSelected stays null, which Vendor reads as an empty string.
        /// </summary>
        private async Task LoadVendorList()
        {
            try
            {
                var vendorList = new List<PickerM>();
                var httpResult = await _userService.GetFactoryList();
                if (httpResult.Ok && httpResult.Data != null)
                {
                    vendorList.Add(new PickerM
                    {
                        Id = "",
                        Value = "- Unselect -"
                    });
                    foreach (var o in httpResult.Data)
                    {
                        vendorList.Add(new PickerM
                        {
                            Id = o.FactoryID.ToString(),
                            Value = o.FactoryNameEn
                        });
                    }
                }

                // Replacing the list and then selecting index 0 raises VendorSelected, which
                // re-raises the derived filter properties.
                this.VendorList = new ObservableCollection<PickerM>(vendorList);
                if (this.VendorList.Count > 0)
                {
                    this.VendorSelected = this.VendorList[0];
                }
            }
            catch (Exception ex)
            {
                TextHelper.SendSentryException(ex, "");
            }
        }
        private void LoadDecisionList()
        {
            DecisionList = new ObservableCollection<SearchItemM>(){
                      new SearchItemM()
                  {
                      Id = "all",
                      Value = "All"
                  },
                  new SearchItemM()
                  {
                      Id = "approved",
                      Value = "Approved"
                  },
                  new SearchItemM()
                  {
                      Id = "rejected",
                      Value = "Rejected"
                  },
            };
            // Starts on "all", so no decision filter is active after initialization.
            SelectedDecision = DecisionList[0];
        }
        /// <summary>
        /// The two fixed entries are always present, even if the request fails. hasBookingBy
        /// becomes true only when at least one user is returned.
        /// </summary>
        private async Task LoadBookedByList()
        {
            try
            {
                this.BookedByList = new ObservableCollection<PickerM>()
                {
                    new PickerM
                    {
                        Id = "",
                        Value = "- Unselect -"
                    },
                    new PickerM
                    {
                        Id = "0",
                        Value = "myself only"
                    }
                };
                var httpResult = await _inspService.GetBookingByList();
                if (httpResult.Ok && httpResult.Data != null)
                {
                    hasBookingBy = httpResult.Data.Count > 0;
                    foreach (var o in httpResult.Data)
                    {
                        this.BookedByList.Add(new PickerM
                        {
                            Id = o.UserID.ToString(),
                            Value = o.UserName
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                TextHelper.SendSentryException(ex, "");
            }
        }
        /// <summary>
        /// The Completed status is always offered when there are booked-by users. Otherwise it is
        /// offered only when the "limit-function" permission does not contain the
        /// completed-bookings marker. If the settings request fails, it is left out.
        /// </summary>
        private async Task LoadStatusList()
        {
            try
            {
                // tab-Completed-Booking, default is Auth
                var authTabCompletedBooking = true;
                if (!hasBookingBy)
                {
                    authTabCompletedBooking = false;
                    var httpResult = await _userService.GetUserSetting();
                    if (httpResult.Ok && httpResult.Data != null)
                    {
                        var limitFnString = InspectionHelper.GetUserSettingPermissionItem(httpResult.Data.Permission, "limit-function");
                        authTabCompletedBooking = limitFnString.IndexOf("*bookings.completed-bookings*", StringComparison.CurrentCultureIgnoreCase) < 0;
                    }
                }

                var lst = new List<SearchItemM>()
				{
					new SearchItemM (){Id= "draft",Value="Draft"},
					new SearchItemM (){Id= "open",Value="Open"}
				};
                if (authTabCompletedBooking) lst.Add(new SearchItemM() { Id = "completed", Value = "Completed" });

                StatusList = new ObservableCollection<SearchItemM>(lst);
            }
            catch (Exception ex)
            {
                TextHelper.SendSentryException(ex, "");
            }
        }
        /// <summary>
        /// "Customized" must stay first, because DateRangeSelectionChanged selects index 0 to mean
        /// a hand-picked range.
        /// </summary>
        private void LoadDateRangeList()
        {

            var lst = new List<SearchItemM>()
			{
				new SearchItemM (){Id= "Customized",Value="Customized"},
				new SearchItemM (){Id= "Today",Value="Today"},
                new SearchItemM (){Id= "Last3",Value="The last 3 days"},
				new SearchItemM (){Id= "Next3",Value="The next 3 days"},
                new SearchItemM (){Id= "RecentWeek",Value="The recent week"},
				new SearchItemM (){Id= "NextWeek",Value="The next week"},
                new SearchItemM (){Id= "RecentMonth",Value="The recent month"},
				new SearchItemM (){Id= "NextMonth",Value="The next month"}

			};
            DateRangeList = new ObservableCollection<SearchItemM>(lst);
        }



        /// <summary>
        /// Resets the filters but does not reload; the next UpdateKeyAsync applies them.
        /// </summary>
        [RelayCommand]
        private async Task ResetSearchAsync()
        {
            _ResetSearch();
            await ShowHelper.Tips("Resetted");
        }
        /// <summary>
        /// Setting SelectedDate to null makes the handler clear StartDate and EndDate. Decision,
        /// vendor and booked-by go back to their first entries, and FilterCount is raised
        /// explicitly at the end.
        /// </summary>
        private void _ResetSearch()
        {
            Dates = new ObservableCollection<DateTime>();
            SelectedDate = null;
            SelectedStatusList?.Clear();
            if (DecisionList != null && DecisionList.Any())
            {
                SelectedDecision = DecisionList[0];
            }
            SelectedServiceTypeList?.Clear();
            SelectedResultList?.Clear();
            if (VendorList != null && VendorList.Any())
            {
                VendorSelected = VendorList[0];
            }
            if (BookedByList != null && BookedByList.Any())
            {
                BookedBySelected = BookedByList[0];
            }
            OnPropertyChanged(nameof(FilterCount));

        }

        /// <summary>
        /// Ignored while busy. Otherwise it reloads from page 1 with the current keyword and
        /// filters.
        /// </summary>
        [RelayCommand]
        private async Task UpdateKeyAsync()
        {
            if (this.IsBusy)
            {
                return;
            }
            this.Indexs = 1;
            this.Orders.Clear();
            await this.LoadDataAsync(StartDate, EndDate, ServiceTypeIds, Conclusions, ClientConclusion, Vendor, SubUserId, Status);
        }

        /// <summary>
        /// Ignored while busy. For example, with IndexCount 3 and Indexs 1, successive calls load
        /// pages 2 and 3 and then do nothing.
        /// </summary>
        [RelayCommand]
        private async Task UpdatePageAsync()
        {
            if (this.IsBusy)
            {
                return;
            }

            if (this.IndexCount > this.Indexs)
            {
                this.Indexs++;
                await this.LoadDataAsync(StartDate, EndDate, ServiceTypeIds, Conclusions, ClientConclusion, Vendor, SubUserId, Status, this.Indexs);
            }
        }




        #region page

        /// <summary>
        /// Passes the inspection id to the edit page as the "id" parameter; taps are ignored while
        /// busy.
        /// </summary>
        [RelayCommand]
        private async Task GoDetailAsync(string id)
        {
            if (!this.IsBusy)
            {
                await this.NavigationService.NavigateToAsync(nameof(Views.EditInspectionPage), new Dictionary<string, object>
                {
                    { "id", id }
                });
            }
        }
        /// <summary>
        /// Subscribes to the new popup's choice event and removes that subscription in a
        /// continuation once ShowPopupAsync's task completes.
        /// </summary>
        [RelayCommand]
        public async Task NewBookingAsync()
        {
            if (IsAuthenticated)
            {
                inspectionCollectionPopupPage = serviceProvider.GetRequiredService<InspectionCollectionPopupPage>();
                inspectionCollectionPopupPage.OnFinishedChooise += PopupPage_OnFinishedChooise;
                await this.NavigationService.ShowPopupAsync(inspectionCollectionPopupPage).ContinueWith((c) =>
                {
                    inspectionCollectionPopupPage.OnFinishedChooise -= PopupPage_OnFinishedChooise;
                });
            }
        }
        /// <summary>
        /// Closes the popup stored by NewBookingAsync; the chosen value in e is not read here.
        /// </summary>
        private async void PopupPage_OnFinishedChooise(object sender, string e)
        {
            await this.NavigationService.HidePopupAsync(inspectionCollectionPopupPage);
        }
        #endregion
        /// <summary>
        /// Ranges are counted from the current local time. "Last3" runs from three days ago to
        /// yesterday, and "NextWeek" from tomorrow to seven days ahead. "Customized" and unknown
        /// Ids fall to default and keep the existing bounds.
        /// </summary>
        private void UpdateDateTime(SearchItemM tempDateRange)
        {
            var tempDateNow = DateTime.Now;

            if (tempDateRange == null)
            {
                StartDate = null;
                EndDate = null;
                return;
            }

            switch (tempDateRange.Id)
            {
                case "Today":
                    StartDate = tempDateNow;
                    EndDate = tempDateNow;
                    break;
                case "Last3":
                    StartDate = tempDateNow.AddDays(-3);
                    EndDate = tempDateNow.AddDays(-1);
                    break;
                case "Next3":
                    StartDate = tempDateNow.AddDays(1);
                    EndDate = tempDateNow.AddDays(3);
                    break;
                case "RecentWeek":
                    StartDate = tempDateNow.AddDays(-7);
                    EndDate = tempDateNow.AddDays(-1);
                    break;
                case "NextWeek":
                    StartDate = tempDateNow.AddDays(1);
                    EndDate = tempDateNow.AddDays(7);
                    break;
                case "RecentMonth":
                    StartDate = tempDateNow.AddDays(-30);
                    EndDate = tempDateNow.AddDays(-1);
                    break;
                case "NextMonth":
                    StartDate = tempDateNow.AddDays(1);
                    EndDate = tempDateNow.AddDays(30);
                    break;
                default:
                    break;
            }

        }
        [RelayCommand]
        private void FilterSelectionChanged()
        {
        }


        /// <summary>
        /// Toggles whether the extra date-range button is shown.
        /// </summary>
        [RelayCommand]
        private void MoreDate()
        {
            ShowMoreDateBtn = !ShowMoreDateBtn;
        }
    }
}
