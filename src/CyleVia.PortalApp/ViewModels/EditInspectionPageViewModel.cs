/*
 * Drives a page that shows one inspection order as a list of segment services, which the user
 * views, edits, copies or re-books and then saves or submits. Setting InspectionId (the "id"
 * query) makes the PropertyChanged handler fetch the booking and choose Edit or PreView state.
 * LoadInspectionSegments then builds segment descriptors, and InitInspectionSegments turns them
 * into services. A NewServiceType value (the "type" query) builds a blank order instead. A
 * "ReferenceInspectionIdChanged:" message builds a re-inspection from another order, and
 * CopyInspection loads a server-side copy by changing InspectionId. Save and Submit validate the
 * segments, let each write into one SetBookingInput, and post it with SetBooking.
 */
#nullable enable

using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Shapes;
using CyleVia.Portal.Common;
using CyleVia.PortalApp.Core.Models.Entities;
using CyleVia.PortalApp.Core.Services;
using CyleVia.PortalApp.Helper;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Models.Users;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.IServices;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Inspections;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.User;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Popup;

namespace CyleVia.PortalApp.ViewModels
{
    [QueryProperty("InspectionId", "id")]
    [QueryProperty("BackPath", "backPath")]
    [QueryProperty("NewServiceType", "type")]
    public partial class EditInspectionPageViewModel : ViewModelBase, IInspectionSegmentServiceContainer, IReadOnlyInspectionSegmentServiceContainer, IPopupContainerViewModelBase, IDisposable
    {
        /// <summary>
        /// Backing field for InspectionId. Its setter raises PropertyChanged only on a real change,
        /// and that event is what starts a load.
        /// </summary>
        private string inspectionId;
        private string _title;
        private string _desc;
        private string _icon;
        private string _color;
        private string _backgroundColor;

        /// <summary>
        /// These fields mirror values taken from the loaded Inspection so the page can bind to
        /// them. They are written after the segments are built.
        /// </summary>
        private int _serviceTypeId;
        private string _serviceTypeName;
        private short _runningStatus;
        private string _runningStatusName;
        /// <summary>
        /// Generated CanInspectionAgain property. LoadButtons clears it and then sets it again for
        /// each order it loads.
        /// </summary>
        [ObservableProperty]
        private bool _canInspectionAgain;
        [ObservableProperty]
        private bool _canReEdit;
        /// <summary>
        /// Remark shown when the order's status would allow editing but the role or service check
        /// does not. LoadButtons resets it to empty first.
        /// </summary>
        [ObservableProperty]
        private string _canNotEditRemark;
        /// <summary>
        /// RefNo is only overwritten when the loaded order has a non-blank InspectionNo. Otherwise
        /// the value from an earlier load stays.
        /// </summary>
        private string _refNo;

        private bool _isEditable;
        private bool _isSedex;
        private bool _isAudit;
        /// <summary>
        /// Set to true after CopyInspection succeeds, before InspectionId changes. The fetch branch
        /// then takes its copy path, which may apply the user's default AQL values to the copied
        /// order.
        /// </summary>
        private bool _isCopyInspection;
        /// <summary>
        /// Full, ordered list of segment descriptors for the current order. Every rebuild filters
        /// or takes this list whole. LoadInspectionSegments replaces it with a new list each time
        /// it runs.
        /// </summary>
        List<InspectionSegment> _originInspectionSegments = new List<InspectionSegment>();
        /// <summary>
        /// Service type of the order last loaded, and -1 before any load. In the copy path it is
        /// compared with ServiceTypeId, which the service-type popup may have changed. For example,
        /// with type A loaded and type B picked, B differs from A, so the defaults are applied.
        /// </summary>
        private int _shadowServiceTypeId = -1;

        /// <summary>
        /// The base class receives the navigation, setting and identity services. The other
        /// services are kept in fields, and every command and collection is created before any
        /// query property can arrive.
        /// </summary>
        public EditInspectionPageViewModel(IAppEnvironmentService appEnvironmentService, INavigationService navigationService, ISettingService settingService, IIdentityService identityService,
            IInspectionService inspectionService,
            IUserService iuserService,
            AppSetting appSetting,
            IHttpsClientHandlerService httpsClientHandlerService,
            SaveService saveService,
            IServiceProvider serviceProvider,
            IInspectionSegmentServiceFactory inspectionSegmentServiceFactory) : base(navigationService,
                settingService, identityService, true)
        {
            // Attached first, so the query properties that Shell applies after construction
            // already reach the handler that loads the order.
            PropertyChanged += EditInspectionPageViewModel_PropertyChanged;

            this.inspectionSegmentServiceFactory = inspectionSegmentServiceFactory;

            SubmitCommand = new Command(SubmitAction);

            SaveCommand = new Command(SaveAction);

            CreateSegment = new Command(CreateSegmentAction);

            RemoveSegment = new Command(RemoveSegmentAction);

            Create = new Command(CreateAction);

            Remove = new Command(RemoveAction);

            SelectAllSegment = new Command(SelectAllSegmentAction);

            RemoveSelectedSegment = new Command(RemoveSelectedSegmentAction);

            SubmitBack = new Command(SubmitBackAction);

            Back = new Command(BackAction);

            GoToState = new Command(GoToStateAction);

            // The can-execute check reads PopupLoading. Command does not re-evaluate it by itself,
            // so every change of PopupLoading is followed by ChangeCanExecute.
            PopupSelServiceType = new Command(PopupSelServiceTypeAction, p => !PopupLoading);

            // Both collections start empty rather than null, so loops, selection and the
            // expanded-state properties work before the first load finishes.
            SelectedInspectionSegments = new ObservableCollection<object>();
            InspectionSegments = new ObservableCollection<IInspectionSegmentService>();
            this.navigationService = navigationService;
            _inspService = inspectionService;
            _iuserService = iuserService;
            this.serviceProvider = serviceProvider;

            // Listens on the default messenger for plain string messages and keeps only those with
            // the reference prefix. The id is the second piece after splitting on ':', so
            // "ReferenceInspectionIdChanged:abc" yields "abc". Dispose removes this registration.
            WeakReferenceMessenger.Default.Register<string>(this, async (r, m) =>
            {
                if (m != null && m.StartsWith("ReferenceInspectionIdChanged:"))
                {
                    var id = m.Split(':')[1];
                    OnReferenceInspectionSelected(id);
                }
            });
        }
        /// <summary>
        /// Asks before leaving only while the state is Edit or the default state. "Save" goes
        /// through SubmitAction (full validation and submit), not SaveAction. "Discard" pops the
        /// page. "Cancel" or a dismissed sheet does nothing.
        /// </summary>
        private async void SubmitBackAction(object obj)
        {
            if (InspectionSegmentState == InspectionSegmentState.Edit || InspectionSegmentState == default(InspectionSegmentState))
            {
                var res = await CommonHelper.ActionSheet("You have unsaved changes, whether to save or discard？", "Cancel", null, "Save", "Discard");

                if (res == "Save")
                {
                    // SubmitAction is async void and returns at its first await. On success it
                    // leaves the page itself through BackAsync, so no navigation is done here.
                    SubmitAction(obj);
                }
                else if (res == "Discard")
                {
                    BackAction(obj);
                }
            }
            else
            {
                BackAction(obj);
            }
        }
        /// <summary>
        /// Pops the current page with no prompt and no save.
        /// </summary>
        private async void BackAction(object obj)
        {
            await NavigationService.PopAsync();
        }
        /// <summary>
        /// Parameters that are not an InspectionSegmentState are ignored. A real change of state
        /// raises PropertyChanged, and the handler rebuilds the segment list for the new state.
        /// </summary>
        private void GoToStateAction(object obj)
        {
            if (obj is InspectionSegmentState state)
            {
                InspectionSegmentState = state;
            }
        }

        /// <summary>
        /// Appends every current segment service to the selection, adding to whatever entries it
        /// already holds.
        /// </summary>
        private void SelectAllSegmentAction(object obj)
        {
            foreach (var item in InspectionSegments)
            {
                SelectedInspectionSegments.Add(item);
            }
        }

        /// <summary>
        /// Walks a snapshot of the selection. Each entry is cast to a segment service, and an entry
        /// that is not one becomes null, which Remove does not find. Removed services are not
        /// disposed, and a later rebuild replaces InspectionSegments as a whole.
        /// </summary>
        private void RemoveSelectedSegmentAction(object obj)
        {
            foreach (var item in SelectedInspectionSegments.ToList())
            {
                InspectionSegments.Remove(item as IInspectionSegmentService);
            }
        }

        private async void RemoveAction(object obj)
        {
            await NavigationService.PopAsync();
        }

        private async void CreateAction(object obj)
        {
        }

        /// <summary>
        /// The parameter is cast to a segment service. Null or a service not in the list leaves the
        /// collection unchanged, because ObservableCollection.Remove just returns false.
        /// </summary>
        private void RemoveSegmentAction(object obj)
        {
            InspectionSegments.Remove(obj as IInspectionSegmentService);
        }

        /// <summary>
        /// Only an InspectionSegment parameter gets as far as _CreateSegment. A string, null or any
        /// other object ends the call.
        /// </summary>
        private async void CreateSegmentAction(object obj)
        {
            InspectionSegment? inspection = null;
            if (!(obj is string))
            {
                if (obj is InspectionSegment)
                {
                    inspection = obj as InspectionSegment;
                }
            }

            if (inspection is null)
            {
                return;
            }

            _CreateSegment(inspection);
        }

        /// <summary>
        /// Asks for confirmation first, then sets PopupLoading and refreshes can-execute so the
        /// command cannot open a second popup. The popup's view model comes from the service
        /// provider, seeded with the current ServiceTypeId. OnFinishedChooise is attached before
        /// the popup is shown.
        /// </summary>
        private async void PopupSelServiceTypeAction(object obj)
        {
            if (await Shell.Current.DisplayAlert("", "After you click Yes, the order contents you entered will be covered. Do you confirm?", "Yes", "No"))
            {
                PopupLoading = true;
                PopupSelServiceType.ChangeCanExecute();

                var viewmodel = serviceProvider.GetRequiredService<SelServiceTypeViewModel>();
                viewmodel.ServiceTypeId = ServiceTypeId;
                selServiceTypeView = new SelServiceTypeView(viewmodel);
                (selServiceTypeView.BindingContext as SelServiceTypeViewModel).OnFinishedChooise += SelServiceTypeViewModel_OnFinishedChooise;

                // ContinueWith runs on a pool thread once the popup task completes. It detaches
                // the choice handler (removing a handler that is already gone does nothing in C#)
                // and clears selServiceTypeView. PopupLoading is reset on the main thread because
                // it drives a binding and ChangeCanExecute.
                await navigationService.ShowPopupAsync(selServiceTypeView).ContinueWith(async e =>
                {
                    if (selServiceTypeView != null)
                    {
                        (selServiceTypeView.BindingContext as SelServiceTypeViewModel).OnFinishedChooise -= SelServiceTypeViewModel_OnFinishedChooise;
                        selServiceTypeView = null;
                    }

                    MainThread.BeginInvokeOnMainThread(() =>
                    {
                        PopupLoading = false;
                        PopupSelServiceType.ChangeCanExecute();
                    });
                });
            }
        }

        /// <summary>
        /// ServiceTypeId is set from the chosen item before CopyInspection runs, so the copy
        /// request carries the chosen type, for example an Id of "12" gives 12. int.Parse requires
        /// Id to be numeric. The popup is hidden only after CopyInspection returns, so its
        /// confirmation dialog appears while the popup is still open.
        /// </summary>
        private async void SelServiceTypeViewModel_OnFinishedChooise(object sender, PickerM args)
        {
            var id = args.Id;
            var name = args.Value;
            ServiceTypeId = int.Parse(id);
            ServiceTypeName = name;

            await CopyInspection();

            (sender as SelServiceTypeViewModel).OnFinishedChooise -= SelServiceTypeViewModel_OnFinishedChooise;
            await navigationService.HidePopupAsync(selServiceTypeView);
        }

        private void _CreateSegment(InspectionSegment inspection)
        {
        }
        /// <summary>
        /// While true, InspectionId changes do not start a fetch. The NewServiceType and
        /// re-inspection paths set it around their work because they assign InspectionId themselves
        /// after building the segments.
        /// </summary>
        private bool _suppressInspectionIdChangeNotification;
        /// <summary>
        /// Copied into each segment service as IsCreatingReInspection by
        /// GetInspectionSegmentViewModel. It is only true during the re-inspection build.
        /// </summary>
        private bool _isCreatingReInspection;

        /// <summary>
        /// Handles this view model's own PropertyChanged and branches on the property name: the
        /// order id, a new service type, the segment list, or the segment state.
        /// </summary>
        private async void EditInspectionPageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(InspectionId))
            {
                // Suppressed or empty ids return at once, so clearing InspectionId does not
                // reload.
                if (_suppressInspectionIdChangeNotification || string.IsNullOrEmpty(InspectionId))
                {
                    return;
                }

                // The fetch and build run inside IsBusyFor and on a pool thread through Task.Run,
                // so the page's busy state covers the whole load.
                await IsBusyFor(async () =>
                {
                    await Task.Delay(10);

                    await Task.Run(async () =>
                    {

                        // GetInspection has already shown any message to the user. A null result
                        // leaves the current order, segments and state as they were.
                        var insp = await GetInspection(InspectionId);
                        if (insp is not null)
                        {
                            // IsAudit, XmlHelper and IsSedex must be set before any segment
                            // service is created, because GetInspectionSegmentViewModel reads them
                            // into each service's config.
                            IsAudit = InspectionHelper.IsAudit(insp.ServiceTypeId);
                            XmlHelper = new XmlHelper(insp.OtherInfo);
                            var saStandard = InspectionHelper.ParseSAStandard(XmlHelper);

                            IsSedex = insp.ServiceTypeId == (int)ApiTypeEnum.Audits.Social_Compliance_Audit && saStandard == "SMETA";

                            // Copy path: the user's default AQL values are applied when nothing
                            // has been loaded yet, or when ServiceTypeId differs from the last
                            // loaded type. SetDefaultAQLForNewInspection reads IsAudit, which was
                            // just recomputed for this order.
                            if(IsCopyInspection)
                            {
                                if (_shadowServiceTypeId == -1 || _shadowServiceTypeId != ServiceTypeId)
                                {
                                    var userSettingHr = await _iuserService.GetUserSetting();
                                    if (userSettingHr.Ok && userSettingHr.Data != null)
                                    {
                                        var userSetting = userSettingHr.Data;

                                        SetDefaultAQLForNewInspection(userSetting, ref insp);

                                    }
                                }
                            }
                            //When not created,check inspection can inspect by current user
                            if (insp.RunningStatus == 0 && InspectionHelper.AppCanEditService(insp.ServiceTypeId))
                            {
                                // Edit state is given only when RunningStatus is 0, the service is
                                // editable in the app, and either FormType is 2 or FormType is 1
                                // with one of the four listed types. For example, FormType 1 with
                                // a pre-shipment inspection falls to PreView.
                                if ((insp.FormType == 2) ||
                                    (insp.FormType == 1 && (insp.ServiceTypeId == (int)ApiTypeEnum.Inspections.ContainerLoadingSupervision || insp.ServiceTypeId == (int)ApiTypeEnum.Audits.FactoryAudit || insp.ServiceTypeId == (int)ApiTypeEnum.Audits.Simple_Factory_Audit || insp.ServiceTypeId == (int)ApiTypeEnum.Audits.Social_Compliance_Audit)))
                                {
                                    // Setting the state raises PropertyChanged. That branch
                                    // returns while IsBusy is set; otherwise it would rebuild from
                                    // the previous descriptor list before LoadInspectionSegments
                                    // replaces it.
                                    InspectionSegmentState = InspectionSegmentState.Edit;
                                    LoadInspectionSegments(insp);

                                    // In Edit state four segment types are left out: processing
                                    // log, specific instruction, checkout and remark.
                                    InitInspectionSegments(_originInspectionSegments.Where(c => c.Type != "ProcessingLogSegment" && c.Type != "SpecificInstructionSegment" && c.Type != "CheckoutSegment" && c.Type != "RemarkSegment"));
                                }
                                else
                                {
                                    InspectionSegmentState = InspectionSegmentState.PreView;
                                    LoadInspectionSegments(insp);

                                    // PreView shows every descriptor built for the order,
                                    // including the log and remark segments.
                                    InitInspectionSegments(_originInspectionSegments);
                                }
                            }
                            else
                            {
                                InspectionSegmentState = InspectionSegmentState.PreView;
                                LoadInspectionSegments(insp);

                                InitInspectionSegments(_originInspectionSegments);
                            }

                            // Works out the re-edit and inspect-again buttons and the remark for
                            // this order.
                            LoadButtons(insp);

                            if (!string.IsNullOrWhiteSpace(insp.InspectionNo))
                            {
                                RefNo = insp.InspectionNo;
                            }
                            // ServiceTypeId is updated only after the segments are built, and the
                            // shadow copy records it for the copy-path comparison on the next
                            // load.
                            ServiceTypeId = insp.ServiceTypeId;
                            _shadowServiceTypeId = ServiceTypeId;
                            ServiceTypeName = InspectionHelper.GetServiceTypeName(insp.ServiceTypeId);

                            // IsSedex was derived from the same service type and the parsed
                            // standard, so this renames the page for that audit variant only.
                            if (insp.ServiceTypeId == (int)ApiTypeEnum.Audits.Social_Compliance_Audit && IsSedex)
                            {
                                ServiceTypeName = "Sedex SMETA Audit";
                            }
                            Title = ServiceTypeName;
                            RunningStatus = insp.RunningStatus;
                            RunningStatusName = InspectionHelper.GetRunningStatusName(insp.RunningStatus, insp.IsCanceled);

                            // Set after any successful load, whether the state is Edit or PreView.
                            IsEditable = true;
                        }
                    });
                });
            }

            else if (e.PropertyName == nameof(NewServiceType))
            {
                // Builds a blank order in memory. Suppression is turned on because InspectionId is
                // assigned at the end, and that would otherwise start the fetch branch for a Guid
                // created here.
                await IsBusyFor(async () =>
                {
                    await Task.Delay(10);

                    await Task.Run(async () =>
                    {
                        _suppressInspectionIdChangeNotification = true;

                        // Values that are not defined in EnumServiceType skip the build entirely.
                        // The suppression flag is still reset afterwards.
                        if (Enum.IsDefined(typeof(EnumServiceType), NewServiceType))
                        {
                            InspectionSegmentState = InspectionSegmentState.Edit;
                            var serviceTypeId = NewServiceType;
                            IsAudit = InspectionHelper.IsAudit(serviceTypeId);
                            // IsAudit is computed from NewServiceType before this remap. This
                            // variant is stored as a social compliance audit with IsSedex set, so
                            // the later checks and the display name treat it as the variant.
                            if (NewServiceType == (int)ApiTypeEnum.Audits.SedexSMetaAudit)
                            {
                                IsSedex = true;
                                serviceTypeId = (int)ApiTypeEnum.Audits.Social_Compliance_Audit;
                            }

                            // FormType 2 and a RunningStatus left unset match the Edit rule used
                            // for fetched orders. InspectionType 1 distinguishes this order from
                            // the re-inspection path, which uses 2.
                            var insp = new Inspection()
                            {
                                ServiceTypeId = serviceTypeId,
                                InspectionId = Guid.NewGuid(),
                                InspectionType = 1,
                                AQLCritical = "",
                                FormType = 2
                            };
                            XmlHelper = new XmlHelper(insp.OtherInfo);
                            // If the user-setting call fails or returns no data, the order keeps
                            // the values set above.
                            var userSettingHr = await _iuserService.GetUserSetting();
                            if (userSettingHr.Ok && userSettingHr.Data != null)
                            {
                                var userSetting = userSettingHr.Data;

                                SetDefaultAQLForNewInspection(userSetting, ref insp);
                                SetDefaultCountryForNewInspection(userSetting, ref insp);

                            }
                            LoadInspectionSegments(insp);

                            // New bookings use the same four-type Edit filter as editable fetched
                            // orders.
                            InitInspectionSegments(_originInspectionSegments.Where(c => c.Type != "ProcessingLogSegment" && c.Type != "SpecificInstructionSegment" && c.Type != "CheckoutSegment" && c.Type != "RemarkSegment"));

                            LoadButtons(insp);

                            if (!string.IsNullOrWhiteSpace(insp.InspectionNo))
                            {
                                RefNo = insp.InspectionNo;
                            }
                            ServiceTypeId = insp.ServiceTypeId;
                            _shadowServiceTypeId = ServiceTypeId;
                            ServiceTypeName = InspectionHelper.GetServiceTypeName(insp.ServiceTypeId);

                            if (insp.ServiceTypeId == (int)ApiTypeEnum.Audits.Social_Compliance_Audit && IsSedex)
                            {
                                ServiceTypeName = "Sedex SMETA Audit";
                            }
                            // New bookings get a " Booking" suffix in the title, and the status
                            // text is a fixed string because no running status exists yet.
                            Title = ServiceTypeName + " Booking";

                            RunningStatusName = "(appr. 5 minutes)";
                            // Assigned while suppression is on, so the property change updates
                            // bindings without fetching.
                            InspectionId = insp.InspectionId.ToString();
                        }
                        _suppressInspectionIdChangeNotification = false;
                    });
                });
            }
            else if (e.PropertyName == nameof(InspectionSegments))
            {
                // A replaced segment list means the combined expanded and collapsed flags have to
                // be raised again.
                UpdateExpandedState();
            }
            else if (e.PropertyName == nameof(InspectionSegmentState))
            {
                // State changes made while busy are ignored. The load paths set the state and then
                // build the matching segment list themselves.
                if (IsBusy)
                {
                    return;
                }

                // The default state is treated like Edit and gets the filtered list. Any other
                // state gets the full list.
                if (InspectionSegmentState == default(InspectionSegmentState) || InspectionSegmentState == InspectionSegmentState.Edit)
                {
                    InitInspectionSegments(_originInspectionSegments.Where(c => c.Type != "ProcessingLogSegment" && c.Type != "SpecificInstructionSegment" && c.Type != "CheckoutSegment" && c.Type != "RemarkSegment"));
                }
                else
                {
                    InitInspectionSegments(_originInspectionSegments);
                }
            }
        }

        /// <summary>
        /// Returns null in five cases. An empty id returns null without a message. A null response
        /// or null Data shows "Data is empty". A failure with ErrorLevel.None returns null without
        /// a message, and a failure with a message shows that message. A failure with no message
        /// and another ErrorLevel falls through to the Data check.
        /// </summary>
        private async Task<Inspection?> GetInspection(string? inspectionId)
        {
            Inspection? res = null;
            if (!string.IsNullOrEmpty(inspectionId))
            {
                var hr = await _inspService.GetBooking(inspectionId);
                if (hr == null)
                {
                    await ShowHelper.Tips("Data is empty");
                    return res;
                }
                if (!hr.Ok && hr.ErrorLevel == ErrorLevel.None)
                {
                    return res;
                }
                if (!hr.Ok && !string.IsNullOrWhiteSpace(hr.Msg))
                {
                    await ShowHelper.Tips(hr.Msg);
                    return res;
                }
                if (hr.Data == null)
                {
                    await ShowHelper.Tips("Data is empty");
                    return res;
                }
                res = hr.Data;
            }
            return res;
        }

        /// <summary>
        /// Builds descriptors in display order, all sharing the same Inspection as payload, and the
        /// Type strings are what the filters in this class match. For example, a factory audit past
        /// report confirmation gets ten descriptors: log, report, general, vendor, product and
        /// audit requirement, fields to be audited, instruction, optional, checkout and remark. A
        /// null order keeps the previous list.
        /// </summary>
        private void LoadInspectionSegments(Inspection insp)
        {
            if (insp != null)
            {
                _originInspectionSegments = new List<InspectionSegment>();
                _originInspectionSegments.Add(new InspectionSegment
                {
                    Title = "Processing Log",
                    Type = "ProcessingLogSegment",
                    Payload = insp
                });
                // The report segment is added only when the status is strictly greater than
                // InspectionReportConfirm.
                if (insp.RunningStatus > (int)ApiTypeEnum.RunningStatus.InspectionReportConfirm)
                {
                    _originInspectionSegments.Add(new InspectionSegment
                    {
                        Title = "Report",
                        Type = "DetailReportSegment",
                        Payload = insp
                    });
                }
                //General info
                _originInspectionSegments.Add(new InspectionSegment
                {
                    Title = "General Info",
                    Type = "GeneralInfoSegment",
                    Payload = insp
                });

                //Vendor Info
                _originInspectionSegments.Add(new InspectionSegment
                {
                    Title = "Vendor Info",
                    Type = "VendorInfoSegment",
                    Payload = insp
                });


                // The three audit types get the audit requirement segment, and every other type
                // gets product details.
                if (insp.ServiceTypeId == (int)ApiTypeEnum.Audits.FactoryAudit || insp.ServiceTypeId == (int)ApiTypeEnum.Audits.Simple_Factory_Audit || insp.ServiceTypeId == (int)ApiTypeEnum.Audits.Social_Compliance_Audit)
                {
                    _originInspectionSegments.Add(new InspectionSegment
                    {
                        Title = "Product and Audit Requirement",
                        Type = "ProductAndAuditReqSegment",
                        Payload = insp
                    });
                }
                else
                {
                    _originInspectionSegments.Add(new InspectionSegment
                    {
                        Title = "Product Details",
                        Type = "ProductDetailSegment",
                        Payload = insp
                    });
                }
                // Unlike the checks before and after it, this one leaves out the simple factory
                // audit, so that type gets no fields-to-be-audited segment.
                if (insp.ServiceTypeId == (int)ApiTypeEnum.Audits.FactoryAudit || insp.ServiceTypeId == (int)ApiTypeEnum.Audits.Social_Compliance_Audit)
                {
                    _originInspectionSegments.Add(new InspectionSegment
                    {
                        Title = "Fields To Be Audited",
                        Type = "FieldsToBeAuditedSegment",
                        Payload = insp
                    });
                }

                if (insp.ServiceTypeId == (int)ApiTypeEnum.Audits.FactoryAudit || insp.ServiceTypeId == (int)ApiTypeEnum.Audits.Simple_Factory_Audit || insp.ServiceTypeId == (int)ApiTypeEnum.Audits.Social_Compliance_Audit)
                {
                    _originInspectionSegments.Add(new InspectionSegment
                    {
                        Title = "Specific Instruction",
                        Type = "SpecificInstructionSegment",
                        Payload = insp
                    });
                }
                _originInspectionSegments.Add(new InspectionSegment
                {
                    Title = "Optional",
                    Type = "OptionalSegment",
                    Payload = insp
                });
                _originInspectionSegments.Add(new InspectionSegment
                {
                    Title = "Checkout",
                    Type = "CheckoutSegment",
                    Payload = insp
                });

                _originInspectionSegments.Add(new InspectionSegment
                {
                    Title = "Remark",
                    Type = "RemarkSegment",
                    Payload = insp
                });
            }
        }

        /// <summary>
        /// Produces three outputs for the page: CanInspectionAgain, CanReEdit and CanNotEditRemark.
        /// All three are reset first, and any exception is reported with the order id attached only
        /// when that id is a valid Guid.
        /// </summary>
        private void LoadButtons(Inspection insp)
        {
            try
            {
                // Orders with FromSite 1 get no buttons. The buttons and remark of an order loaded
                // before this one are cleared first.
                CanInspectionAgain = CanReEdit = false;
                CanNotEditRemark = "";
                if (insp.FromSite == 1)
                {
                    return;
                }
                // Editing in the app needs both the role check for this form and service type and
                // the service check.
                var roleCanEdit = InspectionHelper.AppCanEditRole(insp.FormType, insp.ServiceTypeId) &&
                    InspectionHelper.AppCanEditService(insp.ServiceTypeId);
                // Inspect-again needs a status at or beyond InspectionReportEdit, FromSite 5 and
                // the combined edit check.
                if ((insp.RunningStatus >= (int)ApiTypeEnum.RunningStatus.InspectionReportEdit && insp.FromSite == 5) && roleCanEdit)
                {
                    CanInspectionAgain = true;
                }
                var daysBeforeInspecting = 0;
                var canReEdit = false;
                // A re-edit window is considered only for a dated order at or below BaseData that
                // is not deleted, completed, or cancelled with IsCanceled 1 or 5.
                if (insp.InspectionDate != null && insp.InspectionDate > DateTime.MinValue && insp.RunningStatus <= (int)ApiTypeEnum.RunningStatus.BaseData
                        && insp.IsDeleted != 1 && insp.IsCanceled != 1 && insp.IsCompleted != 1 && insp.IsCanceled != 5)
                {
                    // ScheduleConfirmed never opens the window, ClientPricing and
                    // InspectionArrange always do, and the last two statuses depend on the MIS
                    // status and the days left.
                    switch (insp.RunningStatus)
                    {
                        case (int)ApiTypeEnum.RunningStatus.ScheduleConfirmed:
                            break;
                        case (int)ApiTypeEnum.RunningStatus.ClientPricing:
                        case (int)ApiTypeEnum.RunningStatus.InspectionArrange:
                            canReEdit = true;
                            break;
                        case (int)ApiTypeEnum.RunningStatus.InspectionRelease:
                        case (int)ApiTypeEnum.RunningStatus.BaseData:
                            // With the outer check holding the status at or below BaseData, this
                            // stops a BaseData order whose MIS status has reached
                            // InspectionRelease.
                            if (insp.RunningStatus >= (int)ApiTypeEnum.RunningStatus.BaseData && insp.MisRunningStatus >= (int)ApiTypeEnum.RunningStatus.InspectionRelease)
                            {
                                break;
                            }
                            // Days are counted only when both statuses equal InspectionRelease,
                            // and otherwise daysBeforeInspecting stays 0. The MIS start date is
                            // used when present, with the inspection date as the fallback.
                            if (insp.RunningStatus == (int)ApiTypeEnum.RunningStatus.InspectionRelease && insp.MisRunningStatus == (int)ApiTypeEnum.RunningStatus.InspectionRelease)
                            {
                                var misStartDate = insp.MisStartDate != null && insp.MisStartDate > DateTime.MinValue ? insp.MisStartDate : insp.InspectionDate;
                                var days = InspectionHelper.GetDaysBeforeInspecting(misStartDate, null);
                                if (days != null)
                                {
                                    daysBeforeInspecting = (int)days;
                                }
                            }
                            // For example, an MIS status of InspectionArrange allows re-edit. With
                            // 3 days left it is allowed. With 1 day left it is allowed only if
                            // SyncToMisTimes is above 0. With 0 days or a negative count it is
                            // refused.
                            if (insp.MisRunningStatus == (int)ApiTypeEnum.RunningStatus.InspectionArrange)
                            {
                                canReEdit = true;
                            }
                            else if (daysBeforeInspecting > 1)
                            {
                                //提前2天以上可编辑
                                canReEdit = true;
                            }
                            else if (daysBeforeInspecting == 0 || daysBeforeInspecting == 1)
                            {
                                if (daysBeforeInspecting == 1 && insp.SyncToMisTimes != null && insp.SyncToMisTimes > 0)
                                {
                                    canReEdit = true;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }

                // The remark appears when the status alone would allow editing but the role or
                // service check fails.
                if (canReEdit || insp.RunningStatus == 0)
                {
                    if (!roleCanEdit)
                    {
                        CanNotEditRemark = "(Please edit this order on PC website)";
                    }
                }
                // The button needs both the status window and the combined edit check.
                CanReEdit = canReEdit && roleCanEdit;

            }
            catch (Exception ex)
            {
                TextHelper.SendSentryException(ex, ValidataionHelper.IsGuid(insp.InspectionId.ToString()) ? "id=" + insp.InspectionId.ToString() : "");
            }
        }

        /// <summary>
        /// Callers that do not await it carry on before it finishes. Each segment runs Create and
        /// then CreateAsync one after another, and InspectionSegments is swapped in a single
        /// assignment only after all of them finish. The UI never sees a half-built list.
        /// </summary>
        private async Task InitInspectionSegments(IEnumerable<InspectionSegment> inspectionSegments)
        {
            // Select is lazy, so each service is created as the loop reaches it. IsAudit, IsSedex,
            // XmlHelper, the state and _isCreatingReInspection are read at that moment, not when
            // this method is called.
            var segs = inspectionSegments.Select(GetInspectionSegmentViewModel);

            List<IInspectionSegmentService> inspectionSegmentServices = new List<IInspectionSegmentService>();

            foreach (var item in segs)
            {
                item.Create.Execute(null);
                await item.CreateAsync.ExecuteAsync(null);
                inspectionSegmentServices.Add(item);
            }

            // The previous services are not disposed here; DisposeAllSegments does that on the
            // re-inspection path and in Dispose.
            InspectionSegments = new ObservableCollection<IInspectionSegmentService>(inspectionSegmentServices);
        }

        /// <summary>
        /// Starts a re-inspection unless the referenced id is the order already shown. The new
        /// order gets a new Guid and InspectionType 2, and it points back to the old order's id and
        /// number. It keeps the page's current ServiceTypeId and copies product, order, destination
        /// and other-info fields from the old order.
        /// </summary>
        private async void OnReferenceInspectionSelected(string referenceInspectionId)
        {
            if (referenceInspectionId != InspectionId)
            {
                await IsBusyFor(async () =>
                {
                    await Task.Delay(10);

                    await Task.Run(async () =>
                    {
                        _suppressInspectionIdChangeNotification = true;

                        var oldInspection = await GetInspection(referenceInspectionId);
                        // The flag has to be reset here because this return skips the reset at the
                        // end.
                        if (oldInspection is null)
                        {
                            _suppressInspectionIdChangeNotification = false;
                            return;
                        }
                        var referenceId = oldInspection.InspectionId;
                        var referenceNo = oldInspection.InspectionNo;

                        var insp = new Inspection()
                        {
                            InspectionId = Guid.NewGuid(),
                            ServiceTypeId = ServiceTypeId,
                            InspectionType = 2,
                            FormType = 2,
                            ReferenceInspectionNo = referenceNo,
                            ReferenceInspectionId = referenceId,
                            ClientReference = oldInspection.ClientReference,
                            MisInspectionId = oldInspection.MisInspectionId,
                            MisInspectionNo = oldInspection.MisInspectionNo,
                            UserId = oldInspection.UserId,
                            SalesmanId = oldInspection.SalesmanId,
                            ProductCateId = oldInspection.ProductCateId,
                            ProductCateName = oldInspection.ProductCateName,
                            ProductName = oldInspection.ProductName,
                            ProductItemNo = oldInspection.ProductItemNo,
                            ProductAllCateId = oldInspection.ProductAllCateId,
                            OrderNo = oldInspection.OrderNo,
                            OrderQty = oldInspection.OrderQty,
                            OrderUnit = oldInspection.OrderUnit,
                            OrderUnitOther = oldInspection.OrderUnitOther,
                            OrderStyleCount = oldInspection.OrderStyleCount,
                            NotMetMinQty = oldInspection.NotMetMinQty,
                            DestinationCountryId = oldInspection.DestinationCountryId,
                            DestinationCountryName = oldInspection.DestinationCountryName,
                            DestinationCountryName_En = oldInspection.DestinationCountryName_En,
                            FactoryProductCateId = oldInspection.FactoryProductCateId,
                            FactoryProductCateName = oldInspection.FactoryProductCateName,
                            FactoryNumberOfWorkers = oldInspection.FactoryNumberOfWorkers,
                            OtherInfo = oldInspection.OtherInfo
                        };

                        // Factory details are read again through the user service instead of being
                        // copied. A failed lookup or a factory with IsDeleted 1 leaves every
                        // factory field unset, FactoryId included.
                        if (oldInspection.FactoryId.HasValue)
                        {
                            var factoryHr = await _iuserService.GetFactory(oldInspection.FactoryId.Value.ToString());
                            var hasFactory = factoryHr != null && factoryHr.Ok && factoryHr.Data != null;
                            if (hasFactory && factoryHr.Data.IsDeleted != 1)
                            {
                                var factory = factoryHr.Data;
                                insp.FactoryId = factory.FactoryID;
                                insp.FactoryName = factory.FactoryName;
                                insp.FactoryName_En = factory.FactoryName_En;
                                insp.FactoryCountry = factory.CountryName;
                                insp.FactoryCountryId = factory.CountryID;
                                insp.FactoryLocation = factory.LocationName;
                                insp.FactoryLocationId = factory.LocationID;
                                insp.FactoryAddress = factory.Address;
                                insp.FactoryAddress_En = factory.Address_En;

                                // Primary contacts sort first and OrderBy keeps the others in
                                // their order, so [B, A(primary), C] becomes [A, B, C]. The first
                                // fills the main contact fields, the second fills the "2" fields
                                // without fax, and the rest are ignored.
                                var contacts = factory.Contacts.OrderBy(s => s.IsPrimary == 1 ? 1 : 2).ToList();
                                if (contacts.Count() > 0)
                                {
                                    insp.FactoryContactName = contacts[0].EnglishName;
                                    insp.FactoryEmail = contacts[0].Email;
                                    insp.FactoryTel = contacts[0].Tel;
                                    insp.FactoryFax = contacts[0].Fax;
                                    insp.FactoryMobile = contacts[0].Mobile;
                                }
                                if (contacts.Count() > 1)
                                {
                                    insp.FactoryContactName2 = contacts[1].EnglishName;
                                    insp.FactoryEmail2 = contacts[1].Email;
                                    insp.FactoryTel2 = contacts[1].Tel;
                                    insp.FactoryMobile2 = contacts[1].Mobile;
                                }
                            }
                        }

                        // AQL settings are carried over only when the page's service type matches
                        // the old order's. Otherwise they come from the user's defaults.
                        if (ServiceTypeId != -1 && ServiceTypeId == oldInspection.ServiceTypeId)
                        {
                            insp.AQLLevelId = oldInspection.AQLLevelId;
                            insp.AQLLevel = oldInspection.AQLLevel;
                            insp.AQLLevelName = oldInspection.AQLLevelName;
                            insp.AQLCriticalId = oldInspection.AQLCriticalId;
                            insp.AQLCritical = oldInspection.AQLCritical;
                            insp.AQLCriticalAccepted = oldInspection.AQLCriticalAccepted;
                            insp.AQLMajorId = oldInspection.AQLMajorId;
                            insp.AQLMajor = oldInspection.AQLMajor;
                            insp.AQLMajorAccepted = oldInspection.AQLMajorAccepted;
                            insp.AQLMinorId = oldInspection.AQLMinorId;
                            insp.AQLMinor = oldInspection.AQLMinor;
                            insp.AQLMinorAccepted = oldInspection.AQLMinorAccepted;
                            insp.SampleSize = oldInspection.SampleSize;
                            insp.AQLResult = oldInspection.AQLResult;
                            insp.IsCustomAQL = oldInspection.IsCustomAQL;
                        }
                        else
                        {
                            var userSettingHr = await _iuserService.GetUserSetting();
                            if (userSettingHr.Ok && userSettingHr.Data != null)
                            {
                                var userSetting = userSettingHr.Data;

                                // SetDefaultAQLForNewInspection reads IsAudit, which here still
                                // holds the value from the previous load, because IsAudit is
                                // recomputed only a few lines below.
                                SetDefaultAQLForNewInspection(userSetting, ref insp);
                            }
                        }

                        // These must be current before InitInspectionSegments, because the lazy
                        // Select passes them into every new service.
                        IsAudit = InspectionHelper.IsAudit(insp.ServiceTypeId);
                        XmlHelper = new XmlHelper(insp.OtherInfo);
                        var saStandard = InspectionHelper.ParseSAStandard(XmlHelper);
                        IsSedex = insp.ServiceTypeId == (int)ApiTypeEnum.Audits.Social_Compliance_Audit && saStandard == "SMETA";

                        // The old services are detached from the expanded handler and disposed
                        // before a new list replaces them.
                        DisposeAllSegments();
                        _isCreatingReInspection = true;
                        LoadInspectionSegments(insp);
                        // Awaited, so the new segments are created once, each while
                        // _isCreatingReInspection is still set.
                        await InitInspectionSegments(_originInspectionSegments.Where(c => c.Type != "ProcessingLogSegment" && c.Type != "SpecificInstructionSegment" && c.Type != "CheckoutSegment" && c.Type != "RemarkSegment"));
                        LoadButtons(insp);

                        IsEditable = true;
                        // Assigned while suppression is on, so the new Guid does not start a
                        // fetch. The suppression flag is cleared after it.
                        InspectionId = insp.InspectionId.ToString();
                        _isCreatingReInspection = false;
                        _suppressInspectionIdChangeNotification = false;
                    });
                });
            }
        }

        /// <summary>
        /// The two aggregate properties have no backing field, so they are raised again whenever
        /// the list is replaced or a segment reports an expansion change.
        /// </summary>
        private void UpdateExpandedState()
        {
            OnPropertyChanged(nameof(IsExpandedAll));
            OnPropertyChanged(nameof(IsCollapsedAll));
        }

        /// <summary>
        /// The factory picks the service from a config holding the descriptor and the current
        /// flags. The container back-reference, the state and the re-inspection flag are copied in
        /// at creation, so a later state change reaches segments only through a rebuild.
        /// </summary>
        private IInspectionSegmentService GetInspectionSegmentViewModel(InspectionSegment c)
        {
            var inspectionSegment = inspectionSegmentServiceFactory.GetInspectionSegmentService(
                new InspectionSegmentServiceConfig
                {
                    InspectionSegment = c,
                    IsAudit = IsAudit,
                    IsSedex = IsSedex,
                    XmlHelper = XmlHelper
                });
            inspectionSegment.Container = this;
            inspectionSegment.InspectionSegmentState = InspectionSegmentState;
            inspectionSegment.IsCreatingReInspection = _isCreatingReInspection;
            // Only expandable segments are subscribed, and DisposeAllSegments detaches the same
            // named handler from them.
            if (inspectionSegment is IExpandableInspectionSegment exp)
            {
                exp.OnExpandedChanged += Segment_OnExpandedChanged;
            }
            return inspectionSegment;
        }

        /// <summary>
        /// One named handler, so DisposeAllSegments can detach what GetInspectionSegmentViewModel
        /// attached.
        /// </summary>
        private void Segment_OnExpandedChanged(object sender, ExpandedChangedEventArgs e) => UpdateExpandedState();

        /// <summary>
        /// Assigning the same id again raises nothing and so does not reload. Assigning null or
        /// empty raises, but the handler ignores it.
        /// </summary>
        public string InspectionId
        {
            get => inspectionId; set
            {
                if (inspectionId != value)
                {
                    inspectionId = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        /// Unlike InspectionId and the segment state, the setters from here on raise
        /// PropertyChanged even when the value is unchanged.
        /// </summary>
        public string Title
        {
            get => _title; set
            {
                _title = value;
                OnPropertyChanged();
            }
        }
        public string Desc
        {
            get => _desc; set
            {
                _desc = value;
                OnPropertyChanged();
            }
        }
        public string Icon
        {
            get => _icon; set
            {
                _icon = value;
                OnPropertyChanged();
            }
        }
        public string Color
        {
            get => _color; set
            {
                _color = value;
                OnPropertyChanged();
            }
        }
        public string BackgroundColor
        {
            get => _backgroundColor; set
            {
                _backgroundColor = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// The PropertyChanged handler has no branch for this property, so a change here does not
        /// rebuild anything.
        /// </summary>
        public int ServiceTypeId
        {
            get => _serviceTypeId; set
            {
                _serviceTypeId = value;
                OnPropertyChanged();
            }
        }
        public string ServiceTypeName
        {
            get => _serviceTypeName; set
            {
                _serviceTypeName = value;
                OnPropertyChanged();
            }
        }
        public short RunningStatus
        {
            get => _runningStatus; set
            {
                _runningStatus = value;
                OnPropertyChanged();
            }
        }
        public string RunningStatusName
        {
            get => _runningStatusName; set
            {
                _runningStatusName = value;
                OnPropertyChanged();
            }
        }
        public string RefNo
        {
            get => _refNo; set
            {
                _refNo = value;
                OnPropertyChanged();
            }
        }
        public bool IsEditable
        {
            get => _isEditable; set
            {
                _isEditable = value;
                OnPropertyChanged();
            }
        }
        public bool IsSedex
        {
            get => _isSedex;
            set
            {
                _isSedex = value;
                OnPropertyChanged(nameof(IsSedex));
            }
        }
        public bool IsAudit
        {
            get => _isAudit; set
            {
                _isAudit = value;
                OnPropertyChanged();
            }
        }
        public bool IsCopyInspection
        {
            get => _isCopyInspection; set
            {
                _isCopyInspection = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Rebuilt from OtherInfo on every load and given by reference to each segment service
        /// created afterwards.
        /// </summary>
        private XmlHelper _xmlHelper;
        public XmlHelper XmlHelper
        {
            get => _xmlHelper; set
            {
                _xmlHelper = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// InitInspectionSegments replaces this collection as a whole. The remove commands change
        /// it in place, which does not raise this property's change.
        /// </summary>
        private ObservableCollection<IInspectionSegmentService> _inspectionSegments;
        public ObservableCollection<IInspectionSegmentService> InspectionSegments
        {
            get => _inspectionSegments; set
            {
                _inspectionSegments = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Typed as object to hold whatever the view adds. RemoveSelectedSegmentAction casts each
        /// entry back to a segment service.
        /// </summary>
        private ObservableCollection<object> _selectedInspectionSegments;
        public ObservableCollection<object> SelectedInspectionSegments
        {
            get => _selectedInspectionSegments; set
            {
                _selectedInspectionSegments = value;
                OnPropertyChanged();
            }
        }
        private InspectionSegmentState _inspectionSegmentState;
        private readonly IInspectionSegmentServiceFactory inspectionSegmentServiceFactory;
        /// <summary>
        /// Set while the service-type popup is open and cleared by the continuation in
        /// PopupSelServiceTypeAction. CloseAllPopup hides it.
        /// </summary>
        private CommunityToolkit.Maui.Views.Popup selServiceTypeView;
        private bool _popupLoading;
        /// <summary>
        /// Popup shown after a successful submit, before the page navigates back.
        /// </summary>
        private CommunityToolkit.Maui.Views.Popup resultView;
        private readonly INavigationService navigationService;
        private readonly IInspectionService _inspService;
        private readonly IUserService _iuserService;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Raises only on a real change, so re-selecting the current state does not rebuild the
        /// segments.
        /// </summary>
        public InspectionSegmentState InspectionSegmentState
        {
            get => _inspectionSegmentState;
            set
            {
                if (_inspectionSegmentState != value)
                {
                    _inspectionSegmentState = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Does not call ChangeCanExecute itself. The code that sets it does.
        /// </summary>
        public bool PopupLoading { get => _popupLoading; set { _popupLoading = value; OnPropertyChanged(); } }

        public SelectionMode SelectionMode { get => SelectionMode.None; }
        /// <summary>
        /// On an empty list All gives true and Any gives false, so both flags are true. With three
        /// segments and one expanded, both are false.
        /// </summary>
        public bool IsExpandedAll => InspectionSegments is not null && InspectionSegments.All(GetIsItemExpanded);
        public bool IsCollapsedAll => InspectionSegments is not null && !InspectionSegments.Any(GetIsItemExpanded);

        /// <summary>
        /// Scans the non-generic interfaces of the runtime type for IExpandableInspectionSegment
        /// and reads IsExpanded from it. A service that does not implement it counts as collapsed.
        /// </summary>
        public bool GetIsItemExpanded(IInspectionSegmentService inspectionSegment)
        {
            foreach (var item in inspectionSegment.GetType().GetInterfaces())
            {
                if (!item.GetTypeInfo().IsGenericType)
                {
                    if (item == typeof(IExpandableInspectionSegment))
                    {
                        return (inspectionSegment as IExpandableInspectionSegment)!.IsExpanded;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Generated as ReEditCommand. It needs the user's confirmation and a Guid-shaped
        /// InspectionId, and it sends the current RunningStatus. On success it switches to Edit
        /// through GoToState, which rebuilds from the current descriptors without fetching again.
        /// </summary>
        [RelayCommand]
        public async Task ReEditAsync()
        {
            try
            {
                var confirmed = await Shell.Current.DisplayAlert("", "Are you sure to re-edit this order?", "Yes", "No");
                if (confirmed && ValidataionHelper.IsGuid(InspectionId))
                {
                    var hr = await _inspService.ReEdit(InspectionId, RunningStatus, CancellationTokenSource.Token);

                    if (hr.Ok)
                    {
                        GoToState.Execute(InspectionSegmentState.Edit);
                    }
                    else if (!hr.Ok && hr.ErrorLevel == ErrorLevel.None)
                    {
                        // A failure with ErrorLevel.None ends quietly, matching the other service
                        // calls in this class.
                        return;
                    }
                    else if (!hr.Ok && !string.IsNullOrWhiteSpace(hr.Msg))
                    {
                        await Shell.Current.DisplayAlert("", hr.Msg, "ok");
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("", "Failed to re-edit.", "ok");
                    }
                }
            }
            catch (Exception ex)
            {
                TextHelper.SendSentryException(ex, ValidataionHelper.IsGuid(InspectionId) ? "id=" + InspectionId : "");
                await Shell.Current.DisplayAlert("", "Failed to re-edit.", "ok");
            }
        }
        /// <summary>
        /// The generated NewServiceType setter raises only on a changed value, so the "type" query
        /// starts the new-booking branch once for each distinct value.
        /// </summary>
        [ObservableProperty]
        private int _newServiceType;
        /// <summary>
        /// For the six listed types the user first picks a service type in the popup, whose choice
        /// handler calls CopyInspection. Other types copy at once with the current type. If the
        /// popup is already loading, the call does nothing.
        /// </summary>
        [RelayCommand]
        public async Task InspectionAgainAsync()
        {
            if (ServiceTypeId == (int)ApiTypeEnum.Inspections.PreShipmentInspection ||
                ServiceTypeId == (int)ApiTypeEnum.Inspections.ProductionMonitoringInspection ||
                ServiceTypeId == (int)ApiTypeEnum.Inspections.DuringProductionInspection ||
                ServiceTypeId == (int)ApiTypeEnum.Inspections.Full_Inspection ||
                ServiceTypeId == (int)ApiTypeEnum.Audits.FactoryAudit ||
                ServiceTypeId == (int)ApiTypeEnum.Audits.Simple_Factory_Audit)
            {
                if (PopupSelServiceType != null && PopupSelServiceType.CanExecute(null))
                {
                    PopupSelServiceType.Execute(null);
                }
            }
            else
            {

                await CopyInspection();
            }

        }

        /// <summary>
        /// The copy keeps the server's new id. IsCopyInspection is set before InspectionId so the
        /// fetch branch that the id change starts takes its copy path.
        /// </summary>
        private async Task CopyInspection()
        {
            if (await Shell.Current.DisplayAlert("", "Are you sure you want to copy?", "Yes", "No"))
            {
                try
                {
                    // A non-Guid InspectionId skips the request without any message.
                    if (ValidataionHelper.IsGuid(InspectionId))
                    {
                        var inputcopy = new InspectionCopy()
                        {
                            InspectionId = new Guid(InspectionId),
                            ReIsnp = 2,
                            ServiceTypeId = ServiceTypeId,
                        };

                        var hr = await _inspService.CopyInspection(inputcopy, CancellationTokenSource.Token);

                        if (hr.Ok && hr.Data != null)
                        {
                            IsCopyInspection = true;
                            InspectionId = hr.Data.InspectionId.ToString();
                        }
                        else if (!hr.Ok && hr.ErrorLevel == ErrorLevel.None)
                        {
                            return;
                        }
                        else if (!hr.Ok && !string.IsNullOrWhiteSpace(hr.Msg))
                        {
                            await Shell.Current.DisplayAlert("", hr.Msg, "ok");
                        }
                        else
                        {
                            await Shell.Current.DisplayAlert("", "Failed to inspection again.", "ok");
                        }
                    }
                }
                catch (Exception ex)
                {
                    TextHelper.SendSentryException(ex, ValidataionHelper.IsGuid(InspectionId) ? "id=" + InspectionId : "");
                    await Shell.Current.DisplayAlert("", "Failed to inspection again.", "ok");
                }
            }
        }

        /// <summary>
        /// Commands bound by the page. Most are assigned in the constructor, and ExpandAll,
        /// CollapseAll, ReEdit and InspectionAgain come from the generated relay commands.
        /// </summary>
        public Command PopupSelServiceType { get; set; }

        public Command SubmitCommand { get; set; }

        public Command SaveCommand { get; set; }
        public Command Save { get; set; }

        public Command Create { get; set; }

        public Command CreateSegment { get; set; }

        public Command Remove { get; set; }
        public Command RemoveSegment { get; set; }
        public Command RemoveSelectedSegment { get; set; }
        public Command SelectAllSegment { get; set; }
        public Command GoToState { get; set; }

        public Command Back { get; set; }
        public Command SubmitBack { get; set; }

        /// <summary>
        /// Sets IsExpanded on every service, whether or not it is expandable.
        /// </summary>
        [RelayCommand]
        private void ExpandAll()
        {
            foreach (var item in InspectionSegments)
            {
                item.IsExpanded = true;
            }
        }

        [RelayCommand]
        private void CollapseAll()
        {
            foreach (var item in InspectionSegments)
            {
                item.IsExpanded = false;
            }
        }


        /// <summary>
        /// Validation stops at the first invalid segment, while SaveAction validates them all. With
        /// segments 2 and 4 invalid, Submit validates only 1 and 2, but Save validates all four.
        /// Each segment can only set the shared flag to false.
        /// </summary>
        private async void SubmitAction(object obj)
        {
            await IsBusyFor(async () =>
            {
                await Task.Delay(10);

                var setBookingInput = new SetBookingInput();

                var isValidation = true;

                foreach (var item in InspectionSegments)
                {
                    item.Validate(ref isValidation);
                    if (!isValidation)
                    {
                        break;
                    }
                }
                if (!isValidation)
                {
                    await Shell.Current.DisplayAlert("", "Some field values are invalid, please check and submit again.", "ok");

                    return;
                }
                if (await Shell.Current.DisplayAlert("", "Are you sure to submit?", "Yes", "No"))
                {
                    // _SumitAction returns the same object it was given, or one a segment
                    // replaced, so the cast back is needed.
                    setBookingInput = (await _SumitAction(setBookingInput, "submit")) as SetBookingInput;

                    var hr = await _inspService.SetBooking(setBookingInput, CancellationTokenSource.Token);

                    if (hr.Ok)
                    {
                        // Each segment gets the submitted input after the server accepts it,
                        // before the result popup is shown.
                        foreach (var item in InspectionSegments)
                        {
                            item.AfterSubmitAction(setBookingInput);
                        }

                        resultView = new ResultView();
                        await navigationService.ShowPopupAsync(resultView);

                        // BackAsync runs once the result popup's task has completed.
                        await BackAsync();
                    }
                    else if (hr is not null && !hr.Ok && hr.ErrorLevel == ErrorLevel.None)
                    {
                        return;
                    }
                    else if (hr is not null && !hr.Ok && !string.IsNullOrWhiteSpace(hr.Msg))
                    {
                        await Shell.Current.DisplayAlert("", hr.Msg, "ok");
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("", "Submit failed", "ok");
                    }
                }
            });
        }

        /// <summary>
        /// Every segment is validated with its own flag, and the flags are then combined. For
        /// example, true, false, true gives false, and one dialog is shown.
        /// </summary>
        private async void SaveAction(object obj)
        {
            await IsBusyFor(async () =>
            {
                await Task.Delay(10);

                var setBookingInput = new SetBookingInput();

                var isValidation = true;

                foreach (var item in InspectionSegments)
                {
                    var isSegmentValid = true;
                    item.Validate(ref isSegmentValid);
                    isValidation &= isSegmentValid;
                }
                if (!isValidation)
                {
                    await Shell.Current.DisplayAlert("", "Value invalid.", "ok");
                    return;
                }

                if (await Shell.Current.DisplayAlert("", "Are you sure to save?", "Yes", "No"))
                {
                    // Builds the same input as Submit, differing only in the "save" SaveType, and
                    // the page stays open afterwards.
                    setBookingInput = (await _SumitAction(setBookingInput, "save")) as SetBookingInput;

                    var hr = await _inspService.SetBooking(setBookingInput, CancellationTokenSource.Token);

                    if (hr.Ok)
                    {
                        await Shell.Current.DisplayAlert("", "Save successfully", "ok");
                    }
                    else if (hr is not null && !hr.Ok && hr.ErrorLevel == ErrorLevel.None)
                    {
                        return;
                    }
                    else if (hr is not null && !hr.Ok && !string.IsNullOrWhiteSpace(hr.Msg))
                    {
                        await Shell.Current.DisplayAlert("", hr.Msg, "ok");
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("", "Save failed", "ok");
                    }
                }
            });
        }
        /// <summary>
        /// Segments write into one input in list order, so later segments see what earlier ones
        /// wrote. After that, SaveType, ServiceTypeId and ModType are set, and InspectionId is set
        /// only when it is Guid-shaped.
        /// </summary>
        private async Task<object> _SumitAction(object setBookingInput, string saveType)
        {
            foreach (var item in InspectionSegments)
            {
                // Assembling takes the input by ref and may replace it. SubmitAction,
                // SubmitActionAsync and later segments use whatever instance it leaves.
                item.Assembling(ref setBookingInput);
                item.SubmitAction(setBookingInput);
                await item.SubmitActionAsync(setBookingInput);
            }

            (setBookingInput as SetBookingInput).SaveType = saveType;
            if (ValidataionHelper.IsGuid(InspectionId))
            {
                (setBookingInput as SetBookingInput).InspectionId = new Guid(InspectionId);
            }
            (setBookingInput as SetBookingInput).ServiceTypeId = ServiceTypeId;

            var modtype = "";

            // The four inspection types and container loading send the same module list, and the
            // three audit types send the audit list. For example, a simple factory audit gives
            // "general,factory,audit-field,instruction,optional". Any other type sends an empty
            // string.
            switch (ServiceTypeId)
            {
                case (int)ApiTypeEnum.Inspections.PreShipmentInspection:
                case (int)ApiTypeEnum.Inspections.DuringProductionInspection:
                case (int)ApiTypeEnum.Inspections.ProductionMonitoringInspection:
                case (int)ApiTypeEnum.Inspections.Full_Inspection:
                    modtype = "general,factory,product,optional";
                    break;
                case (int)ApiTypeEnum.Inspections.ContainerLoadingSupervision:
                    modtype = "general,factory,product,optional";
                    break;
                case (int)ApiTypeEnum.Audits.Social_Compliance_Audit:
                case (int)ApiTypeEnum.Audits.FactoryAudit:
                case (int)ApiTypeEnum.Audits.Simple_Factory_Audit:
                    modtype = "general,factory,audit-field,instruction,optional";
                    break;
            }
            (setBookingInput as SetBookingInput).ModType = modtype;

            return setBookingInput;
        }

        /// <summary>
        /// Hides only the service-type popup, not the result popup.
        /// </summary>
        public async Task CloseAllPopup()
        {
            await NavigationService.HidePopupAsync(selServiceTypeView);
        }

        /// <summary>
        /// Detaches the property handler before disposing the segments, so no rebuild runs during
        /// teardown. It then removes the messenger registration made in the constructor.
        /// </summary>
        public void Dispose()
        {
            PropertyChanged -= EditInspectionPageViewModel_PropertyChanged;

            DisposeAllSegments();

            WeakReferenceMessenger.Default.Unregister<string>(this);
        }

        /// <summary>
        /// Detaches the expanded handler and disposes each service. The collection itself is not
        /// cleared, so the disposed services stay in it until a rebuild replaces it.
        /// </summary>
        private void DisposeAllSegments()
        {
            if (InspectionSegments != null)
            {
                foreach (var item in InspectionSegments)
                {
                    if (item is IExpandableInspectionSegment exp)
                    {
                        exp.OnExpandedChanged -= Segment_OnExpandedChanged;
                    }
                    item.Dispose();
                }
            }
        }

        /// <summary>
        /// Copies only the destination id and English name from the user's settings. The other
        /// destination name fields are left as they are.
        /// </summary>
        private void SetDefaultCountryForNewInspection(UserSetting userSetting, ref Inspection insp)
        {
            var id = userSetting.DestinationCountryId;
            var name = userSetting.DestinationCountryName_En;

            insp.DestinationCountryId = id;
            insp.DestinationCountryName_En = name;
        }

        /// <summary>
        /// AQL ids and values are written only when the page's IsAudit is false. IsAudit is a
        /// property of this class, not of insp, so the caller must have set it for this order
        /// first. IsCustomAQL is only ever set to 1 here, and NotMetMinQty falls back to an empty
        /// string when the setting is null.
        /// </summary>
        private void SetDefaultAQLForNewInspection(UserSetting userSetting, ref Inspection insp)
        {

            var (aqlLevel, aqlCritical, aqlMajor, aqlMinor, isCustomAQL) = InspectionHelper.SetInspectionAqlDefaultValue(insp.ServiceTypeId, userSetting);

            if (IsAudit == false)
            {
                insp.AQLLevelId = Convert.ToInt32(aqlLevel.Id);
                insp.AQLLevel = aqlLevel.Value;
                insp.AQLCriticalId = Convert.ToInt32(aqlCritical.Id);
                insp.AQLCritical = aqlCritical.Value;
                insp.AQLMajorId = Convert.ToInt32(aqlMajor.Id);
                insp.AQLMajor = aqlMajor.Value;
                insp.AQLMinorId = Convert.ToInt32(aqlMinor.Id);
                insp.AQLMinor = aqlMinor.Value;
            }

            if (isCustomAQL)
            {
                insp.IsCustomAQL = Convert.ToByte(1);
            }
            insp.NotMetMinQty = userSetting.NotMetMinQty ?? "";
        }

    }
}
