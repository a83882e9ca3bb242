/*
 * View model for a guest booking form that builds a new, unsaved inspection from the service type
 * passed in by Shell navigation, then submits it. Setting NewServiceType raises PropertyChanged,
 * and the handler takes it from there. It works out the audit and Sedex flags, fills default AQL
 * values, and builds the list of segment descriptors. It then filters that list and turns each
 * descriptor into a segment service through the factory, which the page binds through
 * InspectionSegments. On submit, each segment validates and then writes its part into one shared
 * SetGuestBookingInput before the booking is sent through the inspection service.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using CyleVia.Portal.Common;
using CyleVia.PortalApp.Core.Models.Entities;
using CyleVia.PortalApp.Core.Services;
using CyleVia.PortalApp.Core.Views.InspectionSegmentViews;
using CyleVia.PortalApp.Core.Views.InspectionSegmentViews.GuestBooking;
using CyleVia.PortalApp.Helper;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Inspections;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.IServices;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.Views.Popup;

namespace CyleVia.PortalApp.ViewModels
{
    [QueryProperty(nameof(BackPath), "backPath")]
    [QueryProperty(nameof(NewServiceType), "type")]
    public partial class EditGuestInspectionPageViewModel : ViewModelBase, IInspectionSegmentServiceContainer, IDisposable
    {
        /// <summary>
        /// Turns each InspectionSegment descriptor into the segment service that the page shows;
        /// used only in GetInspectionSegmentViewModel.
        /// </summary>
        private readonly IInspectionSegmentServiceFactory inspectionSegmentServiceFactory;
        /// <summary>
        /// Kept separately from the base NavigationService so that SubmitAction can show the result
        /// popup through it.
        /// </summary>
        private readonly INavigationService navigationService;
        /// <summary>
        /// Used both to fetch an existing booking in GetInspection and to send the finished guest
        /// booking in SubmitAction.
        /// </summary>
        private readonly IInspectionService _inspService;
        /// <summary>
        /// Holds the popup shown after a successful submit, so it stays referenced while it is
        /// open.
        /// </summary>
        private CommunityToolkit.Maui.Views.Popup resultView;
        public EditGuestInspectionPageViewModel(
            IAppEnvironmentService appEnvironmentService,
            INavigationService navigationService,
            ISettingService settingService,
            IIdentityService identityService,
            IInspectionService inspectionService,
            AppSetting appSetting,
            IHttpsClientHandlerService httpsClientHandlerService,
            SaveService saveService,
            IInspectionSegmentServiceFactory inspectionSegmentServiceFactory
            ) : base(navigationService, settingService, identityService, false)
        {
            // Only these three dependencies are stored; the rest are taken for injection and are
            // not kept by this class.
            this.navigationService = navigationService;
            this._inspService = inspectionService;
            this.inspectionSegmentServiceFactory = inspectionSegmentServiceFactory;


            SubmitCommand = new Command(SubmitAction);
            CreateSegment = new Command(CreateSegmentAction);
            RemoveSegment = new Command(RemoveSegmentAction);
            Create = new Command(CreateAction);
            Remove = new Command(RemoveAction);
            SelectAllSegment = new Command(SelectAllSegmentAction);
            RemoveSelectedSegment = new Command(RemoveSelectedSegmentAction);
            SubmitBack = new Command(SubmitBackAction);
            Back = new Command(BackAction);
            // Nothing is loaded in the constructor; loading starts when Shell sets NewServiceType
            // from the "type" query value and this handler sees the change.
            this.PropertyChanged += EditGuestInspectionPageViewModel_PropertyChanged;
            SelectedInspectionSegments = new ObservableCollection<object>();
            // Segments read this state only when they are created in
            // GetInspectionSegmentViewModel, so it must be set before loading starts.
            InspectionSegmentState = InspectionSegmentState.Edit;
            // Starting with an empty collection keeps IsExpandedAll and IsCollapsedAll from
            // reading a null list before loading ends.
            InspectionSegments = new ObservableCollection<IInspectionSegmentService>();
            RunningStatusName = "(appr. 5 minutes)";
        }
        #region Command

        public Command SubmitCommand { get; set; }
        public Command Save { get; set; }

        public Command Create { get; set; }
        public Command CreateSegment { get; set; }
        public Command Remove { get; set; }
        public Command RemoveSegment { get; set; }
        public Command RemoveSelectedSegment { get; set; }
        public Command SelectAllSegment { get; set; }
        public Command Back { get; set; }
        public Command SubmitBack { get; set; }
        /// <summary>
        /// Picking "Cancel" or dismissing the sheet matches neither branch, so the page stays open
        /// with its edits.
        /// </summary>
        private async void SubmitBackAction(object obj)
        {
            // Ask user to decide whether to save the changes or not.
            string select = await CommonHelper.ActionSheet("You have unsaved changes, whether to save or discard？", "Cancel", null, "Save", "Discard");
            if (select == "Save")
            {
                // Save goes through the full submit path, so the page only closes if validation
                // passes, the user confirms and the server accepts the booking.
                this.SubmitAction(obj);
            }
            else if (select == "Discard")
            {
                this.BackAction(obj);
            }
        }
        private async void BackAction(object obj)
        {
            await NavigationService.PopAsync();
        }
        /// <summary>
        /// Adds only segments that are not already selected, so running it twice leaves no
        /// duplicates in SelectedInspectionSegments.
        /// </summary>
        private void SelectAllSegmentAction(object obj)
        {
            foreach (IInspectionSegmentService v in InspectionSegments)
            {
                if (!SelectedInspectionSegments.Contains(v))
                    SelectedInspectionSegments.Add(v);
            }
        }
        /// <summary>
        /// Loops over a copy of the selection with ToList, so the loop does not depend on the live
        /// collection. Removed segments stay in SelectedInspectionSegments and are not disposed
        /// here.
        /// </summary>
        private void RemoveSelectedSegmentAction(object obj)
        {
            foreach (object v in SelectedInspectionSegments.ToList())
            {
                InspectionSegments.Remove((IInspectionSegmentService)v);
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
        /// If the parameter is not a segment service, the cast gives null and Remove just returns
        /// false, so nothing changes.
        /// </summary>
        private void RemoveSegmentAction(object obj)
        {
            InspectionSegments.Remove(obj as IInspectionSegmentService);
        }

        /// <summary>
        /// Only an InspectionSegment parameter is passed on; a string or any other value returns
        /// without doing anything.
        /// </summary>
        private async void CreateSegmentAction(object obj)
        {
            InspectionSegment segment = null;
            if (!(obj is string) && obj is InspectionSegment)
                segment = obj as InspectionSegment;
            if (segment == null)
                return;
            _CreateSegment(segment);
        }
        #endregion
        private void _CreateSegment(InspectionSegment inspection)
        {
        }

        /// <summary>
        /// Reacts to two properties: a new NewServiceType starts a full load, and a replaced
        /// InspectionSegments collection refreshes the expand and collapse flags.
        /// </summary>
        private async void EditGuestInspectionPageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(NewServiceType))
            {
                await IsBusyFor(async () =>
                {
                    await Task.Delay(10);
                    await Task.Run(async () =>
                    {
                        // The raw query value must itself be defined in EnumServiceType, including
                        // the Sedex value, because this check runs before that value is remapped.
                        // Any undefined value loads nothing and leaves the page empty.
                        if (Enum.IsDefined(typeof(EnumServiceType), NewServiceType))
                        {
                            this.InspectionSegmentState = InspectionSegmentState.Edit;
                            int serviceTypeId = NewServiceType;

                            // IsAudit is worked out from the raw type before remapping. It must be
                            // set before SetDefaultAQLForNewInspection and before the segments are
                            // created, because both read it.
                            IsAudit = InspectionHelper.IsAudit(serviceTypeId);
                            // The value 1247 is mapped onto SA and
                            // sets IsSedex. The display name further down depends on IsSedex, so
                            // this step has to come first.
                            if (NewServiceType == (int)ApiTypeEnum.Audits.SedexSMetaAudit)
                            {
                                IsSedex = true;
                                serviceTypeId = (int)EnumServiceType.SA;
                            }
                            // A fresh Guid is used as the id, so every load describes a new
                            // booking rather than an existing one, and SubmitAction later sends
                            // this same id.
                            Inspection Insp = new Inspection { ServiceTypeId = serviceTypeId, InspectionId = Guid.NewGuid() };
                            Insp.InspectionType = 1;
                            // The XmlHelper has to exist before the segments are built, because
                            // GetInspectionSegmentViewModel passes this instance to every segment
                            // through its config.
                            XmlHelper = new XmlHelper(Insp.OtherInfo);

                            SetDefaultAQLForNewInspection(ref Insp);
                            LoadInspectionSegments(Insp);
                            // Processing Log, Specific Instruction, Checkout and Remark sections
                            // are built but then left out of the guest form. So for FA, FAS and
                            // SA the "instruction" part of ModType has no matching
                            // section on screen.
                            InitInspectionSegments(_originInspectionSegments.Where(c => c.Type != "ProcessingLogSegment" &&
                                                                                        c.Type != "SpecificInstructionSegment" &&
                                                                                        c.Type != "CheckoutSegment" &&
                                                                                        c.Type != "RemarkSegment"));
                            // RefNo is only overwritten when the inspection has a number, so a
                            // blank InspectionNo leaves any earlier value in place.
                            if (!string.IsNullOrWhiteSpace(Insp.InspectionNo))
                                RefNo = Insp.InspectionNo;
                            ServiceTypeId = Insp.ServiceTypeId;
                            ServiceTypeName = InspectionHelper.GetServiceTypeName(Insp.ServiceTypeId);
                            if (Insp.ServiceTypeId == (int)EnumServiceType.SA && IsSedex)
                            {
                                ServiceTypeName = "Sedex SMETA Audit";
                            }
                            // For example, for the Sedex value ServiceTypeId becomes SA,
                            // ServiceTypeName becomes "Sedex SMETA Audit", and the title reads
                            // "Sedex SMETA Audit Guest Booking".
                            Title = $"{ServiceTypeName} Guest Booking";
                            InspectionId = Insp.InspectionId.ToString();
                        }
                    });
                });
            }
            else if (e.PropertyName == nameof(InspectionSegments))
            {
                // Setting InspectionSegments, which InitInspectionSegments does at the end of a
                // load, arrives here, so the bound flags are recomputed for the new list.
                UpdateExpandedState();
            }
        }
        /// <summary>
        /// For audits the four AQL level, id and value pairs are left unset. The custom-AQL flag
        /// and the empty NotMetMinQty are still applied in every case.
        /// </summary>
        private void SetDefaultAQLForNewInspection(ref Inspection insp)
        {
            var aql = InspectionHelper.SetInspectionAqlDefaultValue(insp.ServiceTypeId);
            if (!this.IsAudit)
            {
                insp.AQLLevelId = Convert.ToInt32(aql.aqlLevelDV.Id);
                insp.AQLLevel = aql.aqlLevelDV.Value;
                insp.AQLCriticalId = Convert.ToInt32(aql.aqlCriticalDV.Id);
                insp.AQLCritical = aql.aqlCriticalDV.Value;
                insp.AQLMajorId = Convert.ToInt32(aql.aqlMajorDV.Id);
                insp.AQLMajor = aql.aqlMajorDV.Value;
                insp.AQLMinorId = Convert.ToInt32(aql.aqlMinorDV.Id);
                insp.AQLMinor = aql.aqlMinorDV.Value;
            }
            if (aql.isCustomAql)
            {
                insp.IsCustomAQL = Convert.ToByte(1);
            }
            insp.NotMetMinQty = "";
        }
        /// <summary>
        /// Returns null for an empty id and for every failure. Null or empty data shows "Data is
        /// empty", and a failure with a message shows that message. A failure with ErrorLevel None
        /// returns quietly. A failure with another level and a blank message falls through to the
        /// Data check.
        /// </summary>
        private async Task<Inspection> GetInspection(string inspectionId)
        {
            Inspection insp = null;
            if (!string.IsNullOrEmpty(inspectionId))
            {
                var result = await _inspService.GetBooking(inspectionId);

                if (result == null)
                {
                    await ShowHelper.Tips("Data is empty");
                    return insp;
                }
                else if (!result.Ok && result.ErrorLevel == ErrorLevel.None)
                {
                    return insp;
                }
                else if (!result.Ok && !string.IsNullOrWhiteSpace(result.Msg))
                {
                    await ShowHelper.Tips(result.Msg);
                    return insp;
                }
                else if (result.Data == null)
                {
                    await ShowHelper.Tips("Data is empty");
                    return insp;
                }

                insp = result.Data;
            }
            return insp;
        }
        /// <summary>
        /// Builds the full, ordered descriptor list, where every entry carries the same inspection
        /// as its Payload. For FA this gives Processing Log, General Info, Product and Audit
        /// Requirement, Fields To Be Audited, Specific Instruction, Optional, Checkout and Remark.
        /// The filter in the handler then trims that list.
        /// </summary>
        private void LoadInspectionSegments(Inspection insp)
        {
            if (insp != null)
            {
                // A new list replaces the old one on each load, so descriptors from an earlier
                // service type are not carried over.
                _originInspectionSegments = new List<InspectionSegment>();

                // Processing Log
                _originInspectionSegments.Add(new InspectionSegment
                {
                    Title = "Processing Log",
                    Type = nameof(ProcessingLogSegment),
                    Payload = insp,
                });

                // The Report segment is added only once RunningStatus is past
                // InspectionReportConfirm. It then sits second in the list and so stays first
                // after filtering.
                if (insp.RunningStatus > (int)ApiTypeEnum.RunningStatus.InspectionReportConfirm)
                {
                    _originInspectionSegments.Add(new InspectionSegment
                    {
                        Title = "Report",
                        Type = nameof(DetailReportSegment),
                        Payload = insp
                    });
                }
                // The Type strings made with nameof here must match the literal names filtered out
                // in the property-change handler. Renaming a segment class without updating that
                // filter would bring the section back onto the guest form.
                _originInspectionSegments.Add(new InspectionSegment
                {
                    Title = "General Info",
                    Type = nameof(GeneralInfoForGuestSegment),
                    Payload = insp
                });

                // Product And Audit Req Segment
                if (insp.ServiceTypeId == (int)EnumServiceType.FA || insp.ServiceTypeId == (int)EnumServiceType.FAS || insp.ServiceTypeId == (int)EnumServiceType.SA)
                {
                    _originInspectionSegments.Add(new InspectionSegment
                    {
                        Title = "Product and Audit Requirement",
                        Type = nameof(ProductAndAuditReqSegment),
                        Payload = insp
                    });
                }
                else
                {
                    // Every type other than FA, FAS and SA gets Product Details instead. For
                    // example, PSI ends up showing General Info, Product Details and Optional once
                    // the filter has run.
                    _originInspectionSegments.Add(new InspectionSegment
                    {
                        Title = "Product Details",
                        Type = nameof(ProductDetailSegment),
                        Payload = insp
                    });
                }

                // Fields To Be Audited is shown only for FA and SA, not for
                // FAS.
                if (insp.ServiceTypeId == (int)EnumServiceType.FA || insp.ServiceTypeId == (int)EnumServiceType.SA)
                {
                    _originInspectionSegments.Add(new InspectionSegment()
                    {
                        Title = "Fields To Be Audited",
                        Type = nameof(FieldsToBeAuditedSegment),
                        Payload = insp
                    });
                }

                if (insp.ServiceTypeId == (int)EnumServiceType.FA || insp.ServiceTypeId == (int)EnumServiceType.FAS || insp.ServiceTypeId == (int)EnumServiceType.SA)
                {
                    _originInspectionSegments.Add(new InspectionSegment
                    {
                        Title = "Specific Instruction",
                        Type = nameof(SpecificInstructionSegment),
                        Payload = insp
                    });
                }

                _originInspectionSegments.Add(new InspectionSegment
                {
                    Title = "Optional",
                    Type = nameof(OptionalSegment),
                    Payload = insp
                });

                _originInspectionSegments.Add(new InspectionSegment
                {
                    Title = "Checkout",
                    Type = nameof(CheckoutSegment),
                    Payload = insp
                });

                _originInspectionSegments.Add(new InspectionSegment
                {
                    Title = "Remark",
                    Type = nameof(RemarkSegment),
                    Payload = insp
                });
            }
        }
        /// <summary>
        /// Each segment runs its synchronous Create and then its awaited CreateAsync one after
        /// another. The collection is only replaced once all of them are done, so the page never
        /// binds a partly built list.
        /// </summary>
        private async void InitInspectionSegments(IEnumerable<InspectionSegment> inspectionSegments)
        {
            var value = inspectionSegments.Select(GetInspectionSegmentViewModel);
            List<IInspectionSegmentService> inspectionSegmentServices = new List<IInspectionSegmentService>();
            foreach (var v in value)
            {
                v.Create.Execute(null);
                await v.CreateAsync.ExecuteAsync(null);
                inspectionSegmentServices.Add(v);
            }
            InspectionSegments = new ObservableCollection<IInspectionSegmentService>(inspectionSegmentServices);
        }
        /// <summary>
        /// The two flags are computed properties with no backing field, so they must be raised by
        /// hand whenever a segment expands or the list changes.
        /// </summary>
        private void UpdateExpandedState()
        {
            OnPropertyChanged(nameof(IsExpandedAll));
            OnPropertyChanged(nameof(IsCollapsedAll));
        }
        private IInspectionSegmentService GetInspectionSegmentViewModel(InspectionSegment c)
        {
            // The config captures IsAudit, IsSedex and XmlHelper as they are at this moment, so
            // these must be set before loading starts.
            var segmentService = inspectionSegmentServiceFactory.GetInspectionSegmentService(new InspectionSegmentServiceConfig()
            {
                InspectionSegment = c,
                IsAudit = IsAudit,
                IsSedex = IsSedex,
                XmlHelper = this.XmlHelper
            });
            // Setting Container to this gives each segment a back-reference to this view model
            // through IInspectionSegmentServiceContainer.
            segmentService.Container = this;
            segmentService.InspectionSegmentState = InspectionSegmentState;

            // Only expandable segments raise OnExpandedChanged. Hooking it keeps IsExpandedAll and
            // IsCollapsedAll current when a single section is toggled by the user.
            if (segmentService is IExpandableInspectionSegment)
            {
                (segmentService as IExpandableInspectionSegment).OnExpandedChanged += (o, e) => UpdateExpandedState();
            }
            return segmentService;
        }
        #region Source List
        [ObservableProperty]
        string runningStatusName;
        [ObservableProperty]
        private int newServiceType;
        [ObservableProperty]
        private bool loading;
        /// <summary>
        /// Holds the unfiltered descriptor list from the last load, which includes sections that
        /// are later left off the guest form.
        /// </summary>
        private List<InspectionSegment> _originInspectionSegments = new List<InspectionSegment>();
        private string inspectionId;
        public string InspectionId
        {
            get { return inspectionId; }
            set
            {
                // Unlike the other setters in this region, this one raises PropertyChanged only
                // when the value actually changes.
                if (inspectionId != value)
                {
                    inspectionId = value;
                    OnPropertyChanged(nameof(InspectionId));
                }
            }
        }
        private string _title;
        public string Title
        {
            get { return _title; }
            set { _title = value; OnPropertyChanged(nameof(Title)); }
        }
        private string _desc;
        public string Desc
        {
            get { return _desc; }
            set { _desc = value; OnPropertyChanged(nameof(Desc)); }
        }
        private string _icon;
        public string Icon
        {
            get { return _icon; }
            set { _icon = value; OnPropertyChanged(nameof(Icon)); }
        }
        private string _color;
        public string Color
        {
            get { return _color; }
            set { _color = value; OnPropertyChanged(nameof(Color)); }
        }
        private string _backgroundColor;
        public string BackgroundColor
        {
            get { return _backgroundColor; }
            set { _backgroundColor = value; OnPropertyChanged(nameof(BackgroundColor)); }
        }
        private int _serviceTypeId;
        public int ServiceTypeId
        {
            get { return _serviceTypeId; }
            set { _serviceTypeId = value; OnPropertyChanged(nameof(ServiceTypeId)); }
        }
        private string _serviceTypeName;
        public string ServiceTypeName
        {
            get { return _serviceTypeName; }
            set { _serviceTypeName = value; OnPropertyChanged(nameof(ServiceTypeName)); }
        }
        private string _refNo;
        public string RefNo
        {
            get { return _refNo; }
            set { _refNo = value; OnPropertyChanged(nameof(RefNo)); }
        }

        private bool _isEditable;
        public bool IsEditable
        {
            get { return _isEditable; }
            set { _isEditable = value; OnPropertyChanged(nameof(IsEditable)); }
        }
        private bool _isSedex;
        public bool IsSedex
        {
            get { return _isSedex; }
            set { _isSedex = value; OnPropertyChanged(nameof(IsSedex)); }
        }
        private bool _isAudit;
        public bool IsAudit
        {
            get { return _isAudit; }
            set { _isAudit = value; OnPropertyChanged(nameof(IsAudit)); }
        }
        private XmlHelper _xmlHelper;
        public XmlHelper XmlHelper
        {
            get { return _xmlHelper; }
            set { _xmlHelper = value; OnPropertyChanged(nameof(XmlHelper)); }
        }
        private ObservableCollection<IInspectionSegmentService> _inspectionSegments;
        public ObservableCollection<IInspectionSegmentService> InspectionSegments
        {
            get { return _inspectionSegments; }
            set { _inspectionSegments = value; OnPropertyChanged(nameof(InspectionSegments)); }
        }
        private ObservableCollection<object> _selectedInspectionSegments;
        public ObservableCollection<object> SelectedInspectionSegments
        {
            get { return _selectedInspectionSegments; }
            set { _selectedInspectionSegments = value; OnPropertyChanged(nameof(SelectedInspectionSegments)); }
        }
        /// <summary>
        /// This is a plain auto-property with no change notification. A later change does not reach
        /// segments that already exist, since each copies it when it is created.
        /// </summary>
        public InspectionSegmentState InspectionSegmentState { get; set; }
        private bool _popupLoading;
        public bool PopupLoading
        {
            get { return _popupLoading; }
            set { _popupLoading = value; OnPropertyChanged(nameof(PopupLoading)); }
        }
        public SelectionMode SelectionMode => SelectionMode.None;

        /// <summary>
        /// A segment that is not expandable counts as collapsed, so any such segment makes this
        /// false. An empty list makes this true, and IsCollapsedAll is then true as well.
        /// </summary>
        public bool IsExpandedAll => InspectionSegments != null && InspectionSegments.All(GetIsItemExpanded);
        public bool IsCollapsedAll => InspectionSegments != null && !InspectionSegments.Any(GetIsItemExpanded);

        /// <summary>
        /// Walks the runtime type's interfaces and skips the generic ones. It returns IsExpanded
        /// only when IExpandableInspectionSegment is among them, and false otherwise.
        /// </summary>
        public bool GetIsItemExpanded(IInspectionSegmentService inspectionSegment)
        {
            foreach (Type type in inspectionSegment.GetType().GetInterfaces())
            {
                if (type.GetTypeInfo().IsGenericType)
                    continue;

                if (type == typeof(IExpandableInspectionSegment))
                {
                    return (inspectionSegment as IExpandableInspectionSegment).IsExpanded;
                }
            }

            return false;
        }
        /// <summary>
        /// The RelayCommand attribute generates an ExpandAllCommand that the view can bind to;
        /// CollapseAll below gets a matching command the same way.
        /// </summary>
        [RelayCommand]
        void ExpandAll()
        {
            foreach (IInspectionSegmentService inspectionService in InspectionSegments)
            {
                inspectionService.IsExpanded = true;
            }
        }

        [RelayCommand]
        void CollapseAll()
        {
            foreach (IInspectionSegmentService inspectionService in InspectionSegments)
            {
                inspectionService.IsExpanded = false;
            }
        }
        #endregion
        #region Action
        private async void SubmitAction(object obj)
        {
            // The model is typed as object so it can be passed by ref to each segment's
            // Assembling, which may change or replace what the variable holds.
            object inputModel = new SetGuestBookingInput();
            bool isValidationPass = true;


            // Validation stops at the first segment that clears the flag, so later segments are
            // not checked, and one shared alert is shown for all of them.
            foreach (IInspectionSegmentService item in InspectionSegments)
            {
                item.Validate(ref isValidationPass);
                if (!isValidationPass)
                    break;
            }

            if (!isValidationPass)
            {
                await Shell.Current.DisplayAlert("", "Some field values are invalid, please check and submit again.", "ok");
                return;
            }
            if (await Shell.Current.DisplayAlert("", "Are you sure to submit?", "Yes", "No"))
            {

                // For each segment, in list order, Assembling fills the shared model first, then
                // the synchronous and then the async submit hooks run. All of this happens before
                // the booking is sent.
                foreach (IInspectionSegmentService item in InspectionSegments)
                {
                    // Esemble Model
                    item.Assembling(ref inputModel);
                    item.SubmitAction(inputModel);
                    await item.SubmitActionAsync(inputModel);
                }

                var Model = inputModel as SetGuestBookingInput;
                Model.SaveType = "submit";
                // InspectionId is copied only when it parses as a Guid. After a normal load it
                // always does, because the handler stores a new Guid string.
                if (ValidataionHelper.IsGuid(InspectionId))
                    Model.InspectionId = new Guid(InspectionId);
                Model.ServiceTypeId = ServiceTypeId;
                Model.BookingType = (int)InspectionType.Booking;
                string tempModType = "";
                // For example, SA maps to "general,factory,audit-field,instruction,optional". PSI,
                // DPI, PM, FI and CLS all map to "general,factory,product,optional". Any other
                // type sends an empty ModType.
                switch (ServiceTypeId)
                {
                    case (int)EnumServiceType.PSI:
                    case (int)EnumServiceType.DPI:
                    case (int)EnumServiceType.PM:
                    case (int)EnumServiceType.FI:
                        tempModType = "general,factory,product,optional";
                        break;
                    case (int)EnumServiceType.CLS:
                        tempModType = "general,factory,product,optional";
                        break;
                    case (int)EnumServiceType.FA:
                    case (int)EnumServiceType.FAS:
                    case (int)EnumServiceType.SA:
                        tempModType = "general,factory,audit-field,instruction,optional";
                        break;
                    default:
                        break;
                }
                Model.ModType = tempModType;
                var result = await _inspService.SetGuestBooking(Model, CancellationTokenSource.Token);
                // A null result goes to the failure branch, which shows "Submit failed".
                if (result != null && result.Ok)
                {
                    // AfterSubmitAction runs on each segment with the same model only when the
                    // server reports success. It runs before the result popup opens and the page
                    // navigates back.
                    foreach (IInspectionSegmentService item in InspectionSegments)
                    {
                        // Esemble Model
                        item.AfterSubmitAction(inputModel);

                    }
                    resultView = new ResultView();
                    await navigationService.ShowPopupAsync(resultView);
                    await BackAsync();
                }
                else
                {
                    // A failure with ErrorLevel None ends the submit with no message. A failure
                    // with a message shows that message, and anything else shows the generic text.
                    if (result != null && !result.Ok && result.ErrorLevel == ErrorLevel.None)
                    {
                        return;
                    }
                    if (result != null && !result.Ok && !string.IsNullOrWhiteSpace(result.Msg))
                    {
                        await Shell.Current.DisplayAlert("", result.Msg, "ok");
                        return;
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("", "Submit failed", "ok");
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// This hides the base Dispose rather than overriding it. Because the class lists
        /// IDisposable itself, calls made through that interface reach this method. It unhooks the
        /// load handler and disposes every current segment.
        /// </summary>
        public new void Dispose()
        {
            this.PropertyChanged -= EditGuestInspectionPageViewModel_PropertyChanged;

            if (InspectionSegments != null)
            {
                foreach (IInspectionSegmentService v in InspectionSegments)
                {
                    v.Dispose();
                }
            }
        }
    }
}
