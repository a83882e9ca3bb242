/*
 * Runs the general-information part of an inspection or audit booking form. It fills its bound
 * properties from the inspection record and from form XML nodes, with one branch per service type,
 * and keeps derived flags and labels current through a handler on its own PropertyChanged event.
 * It also validates the container counts and the shipment date, and writes the edited values into
 * a SetBookingInput. LoadDetails looks items up in the picker lists that BeforeLoadDetails builds,
 * so the lists must exist before details load. Two popups, guarded by PopupLoading, let the user
 * pick a reference inspection and add destination countries.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Models;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.ViewModels;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.Views.Popup;

namespace CyleVia.PortalApp.Core.Services
{
    public partial class GeneralInfoSegmentService : InspectionSegmentService, IPopupContainerViewModelBase
    {
        #region Constructor

        /// <summary>
        /// Both commands can run only while PopupLoading is false, so a popup cannot be opened
        /// twice. The self-subscription is made here so that every later property set, including
        /// those made while details load, also updates the derived flags and names.
        /// </summary>
        public GeneralInfoSegmentService(INavigationService navigationService, IServiceProvider serviceProvider, InspectionSegmentServiceConfig config) : base(config)
        {
            PopupSelInsp = new Command(PopupSelInspAction, o => !PopupLoading);
            PopupSelCountry = new Command(PopupSelCountryAction, o => !PopupLoading);

            PropertyChanged += GeneralInfoSegmentService_PropertyChanged;
            this.navigationService = navigationService;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Removes the self-subscription and the collection handler that LoadDetails attaches.
        /// DesCountryList stays null if details were never loaded, so it is checked first.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            PropertyChanged -= GeneralInfoSegmentService_PropertyChanged;

            if (DesCountryList != null)
            {
                DesCountryList.CollectionChanged -= DesCountryList_CollectionChanged;
            }
        }
        #endregion

        #region Properties and variables
        private readonly INavigationService navigationService;
        private readonly IServiceProvider serviceProvider;

        public Command PopupSelInsp { get; set; }
        public Command PopupSelCountry { get; set; }

        /// <summary>
        /// Hold the popup currently on screen. Each popup's continuation sets its field back to
        /// null, and CloseAllPopup hides whatever these fields still hold.
        /// </summary>
        Popup selInspView;
        Popup selCountryView;

        private bool _popupLoading;
        /// <summary>
        /// The commands do not re-query their can-execute state by themselves, so code that sets
        /// this property also calls ChangeCanExecute on the matching command.
        /// </summary>
        public bool PopupLoading
        {
            get { return _popupLoading; }
            set
            {
                _popupLoading = value;
                OnPropertyChanged(nameof(PopupLoading));
            }
        }

        [ObservableProperty]
        bool _hasInspType;

        [ObservableProperty]
        string _inspType;

        [ObservableProperty]
        bool _hasReInsp;

        [ObservableProperty]
        string _referenceInspectionNo;

        [ObservableProperty]
        Guid? _referenceInspectionId;

        [ObservableProperty]
        string _reInspectionComments;

        [ObservableProperty]
        bool _isContactFactory;

        [ObservableProperty]
        string _clientReference;

        [ObservableProperty]
        string _planDateText;

        [ObservableProperty]
        string _editPlanDateText;

        /// <summary>
        /// When the inspection forbids date changes, this holds an HTML span with red text;
        /// otherwise it is empty. LoadDetails raises HasNotAllowedChangeDateText from it.
        /// </summary>
        [ObservableProperty]
        string _notAllowedChangeDateText;

        [ObservableProperty]
        bool _hasNotAllowedChangeDateText;

        [ObservableProperty]
        bool _hasGeneralInfoPSI;

        /// <summary>
        /// Shows either a "start ~ end" range or a single start date. It falls back to "To be
        /// confirmed" when no start date exists.
        /// </summary>
        [ObservableProperty]
        string _misDate;

        [ObservableProperty]
        string _destinationCountryNameEn;

        [ObservableProperty]
        bool _hasGeneralInfoCLS;

        /// <summary>
        /// These string counts are filled only in the CLS branch of LoadDetails. Validation and
        /// Assembling read the ClsTwentyContainer, ClsFortyContainer and ClsFortyHQContainer
        /// pickers instead.
        /// </summary>
        [ObservableProperty]
        string _container20;

        [ObservableProperty]
        string _container40;

        [ObservableProperty]
        string _container40HQ;

        [ObservableProperty]
        string _containerOther;
        [ObservableProperty]
        string _containerOtherQty;
        [ObservableProperty]
        string _serviceLower;
        [ObservableProperty]
        bool _showDestCountry;

        /// <summary>
        /// Setting this runs the PropertyChanged handler, which derives AnnounceTypeName,
        /// IsSedexAnnounce and HasExpectedAuditEndDate from its Id.
        /// </summary>
        [ObservableProperty]
        SearchItemM _announceType;
        [ObservableProperty]
        string _announceTypeName;
        [ObservableProperty]
        DateTime _inspectionEndDate;

        [ObservableProperty]
        SearchItemM _memberType;

        [ObservableProperty]
        string _memberTypeName;
        [ObservableProperty]
        string _sedexCompanyNo;
        [ObservableProperty]
        string _sedexSiteNo;
        [ObservableProperty]
        bool _isSedexAnnounce;
        [ObservableProperty]
        bool _isSedexMember;
        [ObservableProperty]
        string _serviceType;
        [ObservableProperty]
        DateTime? _inspectionDate;


        [ObservableProperty]
        bool _isNotAllowChangeDate;

        /// <summary>
        /// Starts true. AfterLoadDetails clears it for every audit and for CLS inspections. While
        /// it is false, the shipment date is neither validated nor sent in Assembling.
        /// </summary>
        [ObservableProperty]
        bool _hasShipmentDate = true;

        [ObservableProperty]
        DateTime? _shipmentDate;
        /// <summary>
        /// Set to true when the inspection date is on or after the shipment date.
        /// </summary>
        [ObservableProperty]
        bool _hasShipmentDateValidate;
        [ObservableProperty]
        bool _hasInternalReference = true;

        /// <summary>
        /// LoadDetails replaces this whole collection and attaches DesCountryList_CollectionChanged
        /// to the new instance. Any other code that replaces it must move that subscription as
        /// well.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<PickerM> _desCountryList;

        [ObservableProperty]
        string _desCountry;
        [ObservableProperty]
        bool _hasSedexGeneralInfo;

        [ObservableProperty]
        ObservableCollection<SearchItemM> _announceTypeList;
        [ObservableProperty]
        bool _hasExpectedAuditEndDate;

        [ObservableProperty]
        ObservableCollection<SearchItemM> _auditedFactoryList;
        [ObservableProperty]
        bool _hasSedexMember;

        [ObservableProperty]
        bool _hasClsGeneralInfo;

        [ObservableProperty]
        ObservableCollection<PickerM> _containerPickList;
        [ObservableProperty]
        PickerM _clsTwentyContainer;
        [ObservableProperty]
        PickerM _clsFortyContainer;
        [ObservableProperty]
        PickerM _clsFortyHQContainer;
        [ObservableProperty]
        DateTime? _minDate;

        /// <summary>
        /// OnInspDateChanged sets this when the shipment date is no more than two days after the
        /// inspection date.
        /// </summary>
        [ObservableProperty]
        bool _showInfoShipmentDate;

        [ObservableProperty]
        bool _hasCQValErrorMsg;

        [ObservableProperty]
        string _cQValErrorMsg;

        [ObservableProperty]
        ObservableCollection<SearchItemM> _inspTypeList;
        #endregion

        #region Event
        /// <summary>
        /// Only removals rebuild the text here. Other changes leave DesCountry as it was. For
        /// example, removing B from countries A, B, C gives "A,C".
        /// </summary>
        private void DesCountryList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                DesCountry = string.Join(',', DesCountryList.Select(c => c.Value));
            }
        }

        /// <summary>
        /// Runs for every property change on this object, including the names and flags it sets
        /// itself; those fall through every branch. It has no awaits, so it completes synchronously
        /// within the setter that raised it.
        /// </summary>
        private async void GeneralInfoSegmentService_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A change to any of the four container inputs recomputes the container error message.
            if (e.PropertyName == nameof(ContainerOtherQty) ||
                e.PropertyName == nameof(ClsTwentyContainer) ||
                e.PropertyName == nameof(ClsFortyContainer) ||
                e.PropertyName == nameof(ClsFortyHQContainer)
                )
            {
                OnClsContainerChanged(ContainerOtherQty);
            }
            else if (e.PropertyName == nameof(AnnounceType))
            {
                if (AnnounceType is not null)
                {
                    // Id "5" turns on the expected end date and the SEDEX announce flag. Ids "1"
                    // and "10" turn both off. An Id outside the three known values clears both
                    // flags but keeps the previous AnnounceTypeName.
                    HasExpectedAuditEndDate = AnnounceType.Id == "5";
                    IsSedexAnnounce = AnnounceType.Id == "5";
                    if (AnnounceType.Id == "1")
                    {
                        AnnounceTypeName = "Announced audit";
                    }
                    else if (AnnounceType.Id == "5")
                    {
                        IsSedexAnnounce = true;
                        AnnounceTypeName = "Semi-announced audit";
                    }
                    else if (AnnounceType.Id == "10")
                    {
                        AnnounceTypeName = "Unannounced audit";
                    }
                }
                else
                {
                    HasExpectedAuditEndDate = false;
                    AnnounceTypeName = null;
                }
            }
            else if (e.PropertyName == nameof(MemberType))
            {
                if (MemberType is not null)
                {
                    // Id "1" sets both SEDEX member flags. Id "0" clears them. Any other Id clears
                    // the flags but keeps the previous MemberTypeName.
                    HasSedexMember = MemberType.Id == "1";
                    IsSedexMember = MemberType.Id == "1";
                    if (MemberType.Id == "1")
                    {
                        MemberTypeName = " Sedex member";
                        IsSedexMember = true;
                    }
                    else if (MemberType.Id == "0")
                    {
                        MemberTypeName = "Non-Sedex member";
                    }
                }
                else
                {
                    HasSedexMember = false;
                    MemberTypeName = null;
                    IsSedexMember = false;
                }
            }
            else if (e.PropertyName == nameof(InspType))
            {
                // Matches both the inspection and the audit wording. The default "First ..." entry
                // set by InitTypeList therefore leaves this false.
                HasReInsp = InspType == "Re-Inspection" || InspType == "Re-Audit";
            }
        }

        /// <summary>
        /// Builds the picker lists on a background thread. InitTypeList reads IsAudit and sets
        /// InspType to the first entry, which also sets HasReInsp to false through the handler.
        /// </summary>
        protected async override Task BeforeLoadDetails()
        {
            await Task.Run(() =>
            {
                InitContainerList();
                InitTypeList();
                InitAnnounceTypeList();
                InitAuditedFactoryList();
            });
        }

        /// <summary>
        /// Labels the service as audit or inspection. HasSedexGeneralInfo is set only for SA audits
        /// that are SEDEX. Clearing HasShipmentDate here also turns off ShipmentDateValidate and
        /// leaves ShipmentDate out of Assembling.
        /// </summary>
        protected async override Task AfterLoadDetails()
        {
            await Task.Run(() =>
            {
                if (IsAudit)
                {
                    ServiceType = "Audit";
                    if (Insp.ServiceTypeId == (int)EnumServiceType.SA && IsSedex)
                    {
                        HasSedexGeneralInfo = true;
                    }
                    HasShipmentDate = false;
                    EditPlanDateText = "Expected Audit Date:";
                }
                else
                {
                    ServiceType = "Inspection";
                    if (Insp.ServiceTypeId == (int)EnumServiceType.CLS)
                    {
                        HasClsGeneralInfo = true;
                        HasShipmentDate = false;
                    }
                    EditPlanDateText = "Estimated Inspection Date:";
                }
            });
        }
        #endregion

        #region Method & Action
        /// <summary>
        /// Fails when the service is CLS and the other quantity is a non-integer number, or all
        /// four container inputs are empty or zero; it also fails when the shipment date check
        /// fails. Because &amp;&amp; binds tighter than ||, ShipmentDateValidate runs only when the
        /// CLS part passes. The caller's isValid is overwritten in both outcomes. For example, a
        /// CLS booking whose twenty-foot picker is "2" passes the container part.
        /// </summary>
        public override void Validate(ref bool isValid)
        {
            // CLS required that one field for containers should be filled.
            if (Insp.ServiceTypeId == (int)EnumServiceType.CLS &&
                (
                    (ValidataionHelper.IsDecimal(ContainerOtherQty) && !ValidataionHelper.IsInt(ContainerOtherQty)) ||
                    ((ClsTwentyContainer == null || ClsTwentyContainer.Value == "" || ClsTwentyContainer.Value == "0") &&
                    (ClsFortyContainer == null || ClsFortyContainer.Value == "" || ClsFortyContainer.Value == "0") &&
                    (ClsFortyHQContainer == null || ClsFortyHQContainer.Value == "" || ClsFortyHQContainer.Value == "0") &&
                    (string.IsNullOrWhiteSpace(ContainerOtherQty) || !ValidataionHelper.IsInt(ContainerOtherQty) || Convert.ToInt32(ContainerOtherQty) == 0)))
                || !ShipmentDateValidate())
            {
                isValid = false;
                return;
            }

            isValid = true;
        }

        /// <summary>
        /// Fails only when the shipment date is in use, both dates are set, and the inspection day
        /// is on or after the shipment day; for example, both on the same day fails. On failure it
        /// sets HasShipmentDateValidate but never clears it; OnInspDateChanged does that.
        /// </summary>
        private bool ShipmentDateValidate()
        {
            if (HasShipmentDate)
            {
                if (InspectionDate.HasValue)
                {
                    if (ShipmentDate.HasValue)
                    {
                        if (InspectionDate.Value.Date >= ShipmentDate.Value.Date)
                        {
                            HasShipmentDateValidate = true;
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        public override void Assembling(ref object obj)
        {
            // The Id string decides whether any destination fields are sent. Both name strings
            // come from the picker Value.
            string destCountryId = TextHelper.ListToString(DesCountryList.Select(s => s.Id).ToList(), ",");
            string destCountryName = TextHelper.ListToString(DesCountryList.Select(s => s.Value).ToList(), ",");
            string destCountryNameEn = TextHelper.ListToString(DesCountryList.Select(s => s.Value).ToList(), ",");            

            if (obj is SetBookingInput bookingInput)
            {
                bookingInput.InspectionDate = InspectionDate;
                // 2 means re-inspection and 1 means first, the same coding LoadDetails reads from
                // Insp.InspectionType.
                bookingInput.InspectionType = HasReInsp ? 2 : 1;
                bookingInput.ReferenceInspectionId = ReferenceInspectionId;
                bookingInput.ReferenceInspectionNo = ReferenceInspectionNo;
                bookingInput.ReInspectionComments = ReInspectionComments;
                bookingInput.ClientReference = ClientReference;
                bookingInput.NotAllowedChangeDate = Convert.ToByte(IsNotAllowChangeDate ? 1 : 0);
                bookingInput.ShipmentDate = HasShipmentDate ? ShipmentDate : null;
                // If the joined Ids do not form a comma-separated integer list, all three
                // destination fields are sent as empty strings.
                bookingInput.DestCountryId = ValidataionHelper.IsIntArrayString(destCountryId, ',') ? destCountryId : "";
                bookingInput.DestCountryName = ValidataionHelper.IsIntArrayString(destCountryId, ',') ? destCountryName : "";
                bookingInput.DestCountryNameEn = ValidataionHelper.IsIntArrayString(destCountryId, ',') ? destCountryNameEn : "";
                // Counts are sent only for CLS, and only when the value is an integer.
                // Convert.ToByte throws OverflowException for integers outside 0 to 255. The
                // picker values from 0 to 10 always fit.
                bookingInput.Container20 = HasClsGeneralInfo && ClsTwentyContainer != null && ValidataionHelper.IsInt(ClsTwentyContainer.Value) ? Convert.ToByte(ClsTwentyContainer.Value) : null;
                bookingInput.Container40 = HasClsGeneralInfo && ClsFortyContainer != null && ValidataionHelper.IsInt(ClsFortyContainer.Value) ? Convert.ToByte(ClsFortyContainer.Value) : null;
                bookingInput.Container40HQ = HasClsGeneralInfo && ClsFortyHQContainer != null && ValidataionHelper.IsInt(ClsFortyHQContainer.Value) ? Convert.ToByte(ClsFortyHQContainer.Value) : null;
                bookingInput.ContainerOtherQty = HasClsGeneralInfo && ValidataionHelper.IsInt(ContainerOtherQty) ? Convert.ToByte(ContainerOtherQty) : null;
                bookingInput.ContainerOther = HasClsGeneralInfo ? ContainerOther : null;
                // The audit standard depends only on IsSedex, whatever the service type.
                bookingInput.AuditStandard = IsSedex ? "SMETA" : "SA8000";
                bookingInput.InspectionEndDate = InspectionEndDate;
                bookingInput.AnnouncedType = AnnounceType is not null ? AnnounceType.Id : "";
                bookingInput.MemberType = MemberType is not null ? MemberType.Id : "";
                bookingInput.SedexCompanyNo = SedexCompanyNo;
                bookingInput.SedexSiteNo = SedexSiteNo;
            }
        }

        /// <summary>
        /// Id and Value hold the same text, which the PropertyChanged handler compares to pick
        /// HasReInsp.
        /// </summary>
        private void InitTypeList()
        {
            InspTypeList = new ObservableCollection<SearchItemM>()
            {
                new SearchItemM{ Id=!IsAudit? "First Inspection" : "First Audit", Value= !IsAudit? "First Inspection" : "First Audit" },
                new SearchItemM{ Id=!IsAudit? "Re-Inspection" : "Re-Audit", Value= !IsAudit? "Re-Inspection" : "Re-Audit" }
            };
            InspType = InspTypeList.FirstOrDefault()?.Id;
        }

        /// <summary>
        /// These Ids are the ones the PropertyChanged handler maps to announce names, and
        /// LoadDetails matches them against the SmetaAnnounce node.
        /// </summary>
        private void InitAnnounceTypeList()
        {
            List<SearchItemM> types = new List<SearchItemM>() {
                new SearchItemM { Id = "1", Value = "Announced audit" },
                new SearchItemM { Id = "5", Value = "Semi-announced audit" },
                new SearchItemM { Id = "10", Value = "Unannounced audit" }
            };

            AnnounceTypeList = new ObservableCollection<SearchItemM>(types);
        }

        private void InitAuditedFactoryList()
        {
            List<SearchItemM> types = new List<SearchItemM>() {
                new SearchItemM { Id = "1", Value = "Sedex member" },
                new SearchItemM { Id = "0", Value = "Non-Sedex member" }
            };

            AuditedFactoryList = new ObservableCollection<SearchItemM>(types);
        }

        /// <summary>
        /// LoadDetails finds the pickers by Id. A stored count outside 0 to 10 finds no item, and
        /// the picker keeps its earlier selection.
        /// </summary>
        private void InitContainerList()
        {
            ContainerPickList = new ObservableCollection<PickerM>()
            {
                    new PickerM{Id="0", Value="0" },
                    new PickerM{Id="1", Value="1" },
                    new PickerM{Id="2", Value="2" },
                    new PickerM{Id="3", Value="3" },
                    new PickerM{Id="4", Value="4" },
                    new PickerM{Id="5", Value="5" },
                    new PickerM{Id="6", Value="6" },
                    new PickerM{Id="7", Value="7" },
                    new PickerM{Id="8", Value="8" },
                    new PickerM{Id="9", Value="9" },
                    new PickerM{Id="10", Value="10" }
            };
        }

        /// <summary>
        /// The checks go in this order: a number that is not a whole count from 0 to 255 (the
        /// byte the booking sends) reports first, then
        /// all-empty containers. For example, "2.5" gives the integer message, and all pickers at
        /// "0" with no quantity give the zero message. This mirrors the container part of Validate,
        /// so any change to one must be made to the other.
        /// </summary>
        public void OnClsContainerChanged(object newValue)
        {
            // A whole number that does not fit a byte also gets the integer message. For example,
            // "300" passes IsInt but fails byte.TryParse. Text that IsDecimal rejects skips this
            // branch.
            if (ValidataionHelper.IsDecimal(ContainerOtherQty) && !(ValidataionHelper.IsInt(ContainerOtherQty) && byte.TryParse(ContainerOtherQty, out _)))
            {
                HasCQValErrorMsg = true;
                CQValErrorMsg = "The total value can only be an integer.";
            }
            else if ((ClsTwentyContainer == null || ClsTwentyContainer.Value == "" || ClsTwentyContainer.Value == "0") &&
                (ClsFortyContainer == null || ClsFortyContainer.Value == "" || ClsFortyContainer.Value == "0") &&
                (ClsFortyHQContainer == null || ClsFortyHQContainer.Value == "" || ClsFortyHQContainer.Value == "0") &&
                (string.IsNullOrWhiteSpace(ContainerOtherQty) || !ValidataionHelper.IsInt(ContainerOtherQty) || Convert.ToInt32(ContainerOtherQty) == 0))
            {
                HasCQValErrorMsg = true;
                CQValErrorMsg = "The total value could not be zero.";
            }
            else
            {
                // Clears both values so the error display hides.
                CQValErrorMsg = "";
                HasCQValErrorMsg = false;
            }
        }

        public void OnInspDateChanged(object newValue)
        {
            DateTime? valueDate;
            DateTime? shpimentDate;
            DateTime? minDate;

            // When a value is given, this flags an inspection day on or after the shipment day and
            // clears the flag otherwise. For example, both on the same day sets it.
            if (newValue is not null)
            {
                valueDate = InspectionDate?.Date;
                shpimentDate = ShipmentDate?.Date;

                if (valueDate.HasValue && shpimentDate.HasValue && valueDate >= shpimentDate)
                {
                    HasShipmentDateValidate = true;
                }
                else
                {
                    HasShipmentDateValidate = false;
                }
            }

            // Compares the shipment day with the inspection day plus two days. For example, an
            // inspection two days before shipment shows the info, and one three days before does
            // not.
            minDate = InspectionDate?.Date.AddDays(2);
            shpimentDate = ShipmentDate?.Date;

            if (minDate.HasValue && shpimentDate.HasValue && minDate >= shpimentDate)
            {
                ShowInfoShipmentDate = true;
            }
            else
            {
                ShowInfoShipmentDate = false;
            }
        }

        public override void CreateAction(object obj)
        {
        }

        protected async override Task LoadDetails()
        {
            // Runs on a background thread and sets bound properties from there.
            await Task.Run(() =>
            {
                List<PickerM> selDesCountryList = new List<PickerM>();
                // FA, FAS and SA give "audit"; every other service type gives "inspection".
                ServiceLower = Insp.ServiceTypeId == (int)EnumServiceType.FA || Insp.ServiceTypeId == (int)EnumServiceType.FAS || Insp.ServiceTypeId == (int)EnumServiceType.SA ? "audit" : "inspection";
                switch (Insp.ServiceTypeId)
                {
                    case (int)EnumServiceType.CLS: // CLS
                        HasInspType = true;
                        // Type 1 gives "First Inspection", 2 gives "Re-Inspection", and anything
                        // else gives an empty string. Setting InspType also updates HasReInsp
                        // through the handler.
                        InspType = Insp.InspectionType == 1 ? "First Inspection" : Insp.InspectionType == 2 ? "Re-Inspection" : "";
                        if (Insp.InspectionType == 2)
                        {
                            HasReInsp = true;
                            ReferenceInspectionNo = Insp.ReferenceInspectionNo;
                            ReferenceInspectionId = Insp.ReferenceInspectionId;
                            ReInspectionComments = Insp.ReInspectionComments;
                        }
                        ClientReference = Insp.ClientReference;
                        PlanDateText = "Inspection Date";
                        InspectionDate = Insp.InspectionDate;
                        NotAllowedChangeDateText = Insp.NotAllowedChangeDate == 1 ? "<span style='color:red;'>Do not allow factory to change this date</span>" : "";
                        HasGeneralInfoCLS = true;
                        if (Insp.ServiceTypeId != (int)EnumServiceType.SA)
                        {
                            ShowDestCountry = true;
                        }

                        // Fill the CLS string counts from the form XML. Non-integers become "0",
                        // and a non-integer other quantity becomes empty. The same nodes are read
                        // again after the switch to set the pickers for every service type.
                        var clsContainer20 = XmlHelper.GetNodeValue("Root/Forms/Container20");
                        var clsContainer40 = XmlHelper.GetNodeValue("Root/Forms/Container40");
                        var clsContainer40HQ = XmlHelper.GetNodeValue("Root/Forms/Container40HQ");
                        var clsContainerOther = XmlHelper.GetNodeValue("Root/Forms/ContainerOther");
                        var clsContainerOtherQty = XmlHelper.GetNodeValue("Root/Forms/ContainerOtherQty");
                        Container20 = ValidataionHelper.IsInt(clsContainer20)? clsContainer20 : "0";
                        Container40 = ValidataionHelper.IsInt(clsContainer40) ? clsContainer40 : "0";
                        Container40HQ = ValidataionHelper.IsInt(clsContainer40HQ) ? clsContainer40HQ : "0";
                        ContainerOther = clsContainerOther ?? "";
                        ContainerOtherQty = ValidataionHelper.IsInt(clsContainerOtherQty) ? clsContainerOtherQty : "";

                        break;
                    case (int)EnumServiceType.PSI: // FOL
                    case (int)EnumServiceType.DPI: // FPT
                    case (int)EnumServiceType.PM:
                    case (int)EnumServiceType.FI: // SC Hong Kong
                        HasInspType = true;
                        InspType = Insp.InspectionType == 1 ? "First Inspection" : Insp.InspectionType == 2 ? "Re-Inspection" : "";
                        if (Insp.InspectionType == 2)
                        {
                            HasReInsp = true;
                            ReferenceInspectionNo = Insp.ReferenceInspectionNo;
                            ReferenceInspectionId = Insp.ReferenceInspectionId;
                            ReInspectionComments = Insp.ReInspectionComments;
                        }
                        ClientReference = Insp.ClientReference;
                        PlanDateText = "Requested Date (requested by the client)";
                        InspectionDate = Insp.InspectionDate;
                        NotAllowedChangeDateText = Insp.NotAllowedChangeDate == 1 ? "<span style='color:red;'>Do not allow factory to change this date</span>" : "";
                        HasGeneralInfoPSI = true;
                        if (Insp.ServiceTypeId != (int)EnumServiceType.SA)
                        {
                            ShowDestCountry = true;
                        }
                        // If the start and end differ, the text is the range in yyyy-MM-dd. If
                        // they are equal, or there is no end, it is the start date alone.
                        if (Insp.MisEndDate != null)
                        {
                            if(Insp.MisStartDate != Insp.MisEndDate)
                                MisDate = Insp.MisStartDate?.ToString("yyyy-MM-dd") + " ~ " + Insp.MisEndDate.Value.ToString("yyyy-MM-dd");
                            else
                                MisDate = Insp.MisStartDate?.ToString("yyyy-MM-dd");
                        }
                        else
                        {
                            MisDate = Insp.MisStartDate?.ToString("yyyy-MM-dd");
                        }

                        if (string.IsNullOrWhiteSpace(MisDate))
                        {
                            MisDate = "To be confirmed";
                        }

                        ShipmentDate = Insp.ShipmentDate;

                        break;
                    case (int)EnumServiceType.SA: // Audit
                    case (int)EnumServiceType.FA: // SEDLEX
                    case (int)EnumServiceType.FAS: // SC Manufacture
                        HasInspType = true;
                        InspType = Insp.InspectionType == 1 ? "First Audit" : Insp.InspectionType == 2 ? "Re-Audit" : "";
                        if (Insp.InspectionType == 2)
                        {
                            HasReInsp = true;
                            ReferenceInspectionNo = Insp.ReferenceInspectionNo;
                            ReferenceInspectionId = Insp.ReferenceInspectionId;
                            ReInspectionComments = Insp.ReInspectionComments;
                        }
                        // The factory-contact flag is on only when the node holds "1".
                        IsContactFactory = XmlHelper.GetNodeValue("Root/Forms/IsContactFactoryFirst") == "1";
                        ClientReference = Insp.ClientReference;
                        PlanDateText = "Expected Audit Start Date:";
                        InspectionDate = Insp.InspectionDate;
                        NotAllowedChangeDateText = Insp.NotAllowedChangeDate == 1 ? "<span style='color:red;'>Do not allow factory to change this date</span>" : "";
                        // Within this group, only SA hides the destination country.
                        ShowDestCountry = Insp.ServiceTypeId != (int)EnumServiceType.SA;

                        // Looks up the announce and member types by the Ids stored in the XML; no
                        // match gives null, which clears the related flags. The setters run the
                        // handler synchronously, so IsSedexAnnounce is already current when
                        // PlanDateText is chosen below.
                        if (IsSedex)
                        {
                            SedexCompanyNo = XmlHelper.GetNodeValue("Root/Forms/SedexCompanyNo");
                            SedexSiteNo = XmlHelper.GetNodeValue("Root/Forms/SedexSiteNo");
                            var announceTypeId = XmlHelper.GetNodeValue("Root/Forms/SmetaAnnounce");
                            var memberTypeId = XmlHelper.GetNodeValue("Root/Forms/MemberType");
                            AnnounceType = AnnounceTypeList.FirstOrDefault(c => c.Id == announceTypeId);
                            MemberType = AuditedFactoryList.FirstOrDefault(c => c.Id == memberTypeId);
                            if (Insp.InspectionType == 1)
                            {
                                // Only a first audit takes its end date from the XML, and only
                                // when it parses. Every other case uses three days after the
                                // current UTC+8 date.
                                var plannedEndDate = XmlHelper.GetNodeValue("Root/Forms/AuditEndDate");
                                if (ValidataionHelper.IsDateTime(plannedEndDate))
                                {
                                    InspectionEndDate = DateTime.Parse(plannedEndDate);
                                }
                                else
                                {
                                    InspectionEndDate = DateTime.UtcNow.AddHours(8).AddDays(3).Date;
                                }
                            }
                            else
                            {
                                InspectionEndDate = DateTime.UtcNow.AddHours(8).AddDays(3).Date;
                            }
                            PlanDateText = IsSedexAnnounce ? "Expected Audit Start Date:" : "Expected Audit Date:"; 
                        }
                        
                        break;
                    // This branch sets only the date label and the client reference, and hides the
                    // internal reference. The dates still receive the defaults set after the
                    // switch.
                    case (int)EnumServiceType.TI: //GSV audit                        
                        PlanDateText = "Expected Audit Start Date:";
                        ClientReference = Insp.ClientReference;
                        HasInternalReference = false;
                        break;
                    // Follows the PSI branch but without an inspection type, and formats dates as
                    // MMM/dd/yyyy, where MMM uses the current culture's month abbreviation.
                    case (int)EnumServiceType.SC: //ITIC Inspection                        
                        ClientReference = Insp.ClientReference;
                        PlanDateText = "Requested Date (requested by the client)";
                        InspectionDate = Insp.InspectionDate;
                        NotAllowedChangeDateText = Insp.NotAllowedChangeDate == 1 ? "<span style='color:red;'>Do not allow factory to change this date</span>" : "";
                        HasGeneralInfoPSI = true;
                        if (Insp.ServiceTypeId != (int)EnumServiceType.SA)
                        {
                            ShowDestCountry = true;
                        }
                        if (Insp.MisEndDate != null)
                        {
                            if (Insp.MisStartDate != Insp.MisEndDate)
                                MisDate = Insp.MisStartDate?.ToString("MMM/dd/yyyy") + " ~ " + Insp.MisEndDate.Value.ToString("MMM/dd/yyyy");
                            else
                                MisDate = Insp.MisStartDate?.ToString("MMM/dd/yyyy");
                        }
                        else
                        {
                            MisDate = Insp.MisStartDate?.ToString("MMM/dd/yyyy");
                        }

                        if (string.IsNullOrWhiteSpace(MisDate))
                        {
                            MisDate = "To be confirmed";
                        }

                        ShipmentDate = Insp.ShipmentDate;
                        break;

                    // Same steps and date format as the SC branch.
                    case (int)EnumServiceType.SP: //ITIC audit                       
                        ClientReference = Insp.ClientReference;
                        PlanDateText = "Requested Date (requested by the client)";
                        InspectionDate = Insp.InspectionDate;
                        NotAllowedChangeDateText = Insp.NotAllowedChangeDate == 1 ? "<span style='color:red;'>Do not allow factory to change this date</span>" : "";
                        HasGeneralInfoPSI = true;
                        if (Insp.ServiceTypeId != (int)EnumServiceType.SA)
                        {
                            ShowDestCountry = true;
                        }
                        if (Insp.MisEndDate != null)
                        {
                            if (Insp.MisStartDate != Insp.MisEndDate)
                                MisDate = Insp.MisStartDate?.ToString("MMM/dd/yyyy") + " ~ " + Insp.MisEndDate.Value.ToString("MMM/dd/yyyy");
                            else
                                MisDate = Insp.MisStartDate?.ToString("MMM/dd/yyyy");
                        }
                        else
                        {
                            MisDate = Insp.MisStartDate?.ToString("MMM/dd/yyyy");
                        }

                        if (string.IsNullOrWhiteSpace(MisDate))
                        {
                            MisDate = "To be confirmed";
                        }

                        ShipmentDate = Insp.ShipmentDate;
                        break;
                }

                DestinationCountryNameEn = Insp.DestinationCountryName_En;

                // This only ever raises the flag; nothing here lowers it.
                if (!string.IsNullOrWhiteSpace(NotAllowedChangeDateText))
                {
                    HasNotAllowedChangeDateText = true;
                }
                IsNotAllowChangeDate = Insp.NotAllowedChangeDate == 1;

                // Overrides the per-branch dates. A missing value defaults to the current UTC+8
                // date plus two days for the inspection and plus three days for shipment.
                InspectionDate = Insp.InspectionDate ?? DateTime.UtcNow.AddHours(8).AddDays(2).Date;
                ShipmentDate = Insp.ShipmentDate ?? DateTime.UtcNow.AddHours(8).AddDays(3).Date;
                #region Get AssignCountry
                // The country list is filled only when the Id and name counts match. For example,
                // Ids "3,7" with names "A,B" give two entries, while a single name leaves the list
                // empty and DesCountry unchanged.
                if (ValidataionHelper.IsIntArrayString(Insp.DestinationCountryId, ','))
                {
                    var forCountries = Insp.DestinationCountryId.Split(',');
                    var forCountriesName = Insp.DestinationCountryName_En.Split(',');

                    if (forCountries.Count() == forCountriesName.Count())
                    {
                        for (int i = 0; forCountries.Count() > i; i++)
                        {
                            selDesCountryList.Add(new PickerM
                            {
                                Id = forCountries[i],
                                Value = forCountriesName[i]
                            });
                        }

                        DesCountry = Insp.DestinationCountryName_En;
                    }
                }
                #endregion


                // Set Cls container
                var container20 = XmlHelper.GetNodeValue("Root/Forms/Container20");
                var container40 = XmlHelper.GetNodeValue("Root/Forms/Container40");
                var container40HQ = XmlHelper.GetNodeValue("Root/Forms/Container40HQ");
                var containerOther = XmlHelper.GetNodeValue("Root/Forms/ContainerOther");
                var containerOtherQty = XmlHelper.GetNodeValue("Root/Forms/ContainerOtherQty");
                // An empty node selects the "0" item. A value missing from the list finds nothing,
                // so that picker is left unset. Each picker assignment reruns the container error
                // check through the handler.
                var containerv20 = !string.IsNullOrWhiteSpace(container20) ?
                    ContainerPickList.FirstOrDefault(s => s.Id == container20) : ContainerPickList.FirstOrDefault(s => s.Id == "0");

                if (containerv20 != null)
                {
                    ClsTwentyContainer = containerv20;
                }

                var containerv40 = !string.IsNullOrWhiteSpace(container40) ?
                    ContainerPickList.FirstOrDefault(s => s.Id == container40) : ContainerPickList.FirstOrDefault(s => s.Id == "0");

                if (containerv40 != null)
                {
                    ClsFortyContainer = containerv40;
                }

                var containerv40hq = !string.IsNullOrWhiteSpace(container40HQ) ?
                    ContainerPickList.FirstOrDefault(s => s.Id == container40HQ) : ContainerPickList.FirstOrDefault(s => s.Id == "0");

                if (containerv40hq != null)
                {
                    ClsFortyHQContainer = containerv40hq;
                }

                ContainerOther = containerOther ?? "";
                // A non-integer other quantity is stored as empty, which the zero check treats as
                // no containers.
                ContainerOtherQty = ValidataionHelper.IsInt(containerOtherQty) ? containerOtherQty : "";

                // Replaces the collection and then hooks removals, so the hook is attached only to
                // this new instance.
                DesCountryList = new ObservableCollection<PickerM>(selDesCountryList);
                DesCountryList.CollectionChanged += DesCountryList_CollectionChanged;
            });
        }


        /// <summary>
        /// Close All Popup 從外部關閉整批的Popup
        /// </summary>
        public async Task CloseAllPopup()
        {
            // Hides both stored popups, one after the other.
            await navigationService.HidePopupAsync(selInspView);
            await navigationService.HidePopupAsync(selCountryView);
        }

        /// <summary>
        /// Marks loading and refreshes can-execute so a second tap cannot open another popup. The
        /// view model gets the service type and SEDEX flag before the view is built.
        /// </summary>
        private async void PopupSelInspAction(object parameter)
        {
            PopupLoading = true;
            PopupSelInsp.ChangeCanExecute();
            var vm = serviceProvider.GetRequiredService<SelInspViewModel>();
            vm.ServiceTypeId = Insp.ServiceTypeId;
            vm.IsSedex = IsSedex;
            selInspView = new SelInspView(vm);
            (selInspView.BindingContext as SelInspViewModel).OnFinishedChooise += SelInspViewModel_OnFinishedChooise;
            // After ShowPopupAsync's task completes, this detaches the choice handler and clears
            // the field. It then re-enables the command on the main thread, because the
            // continuation may run off the UI thread.
            await navigationService.ShowPopupAsync(selInspView).ContinueWith(async e =>
            {
                if (selInspView != null)
                {
                    (selInspView.BindingContext as SelInspViewModel).OnFinishedChooise -= SelInspViewModel_OnFinishedChooise;
                    selInspView = null;
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    PopupLoading = false;
                    PopupSelInsp.ChangeCanExecute();
                });
            });
        }

        private async void SelInspViewModel_OnFinishedChooise(object sender, SelOrderListM args)
        {
            // Only a Yes changes anything. A No leaves the popup open with the handler still
            // attached.
            bool result = await Shell.Current.DisplayAlert("", "After you click Yes, the order contents you entered will be covered. Do you confirm?", "Yes", "No");
            if (result == true)
            {
                ReferenceInspectionNo = args.InspectionNo;
                // A non-Guid Id gives a null reference Id. The message carries the raw Id string
                // after the "ReferenceInspectionIdChanged:" prefix.
                ReferenceInspectionId = ValidataionHelper.IsGuid(args.InspectionID) ? new Guid(args.InspectionID) : null;
                WeakReferenceMessenger.Default.Send($"ReferenceInspectionIdChanged:{args.InspectionID}");
                (sender as SelInspViewModel).OnFinishedChooise -= SelInspViewModel_OnFinishedChooise;
                await navigationService.HidePopupAsync(selInspView);
            }
        }

        private async void PopupSelCountryAction(object parameter)
        {
            // Uses the same pattern as PopupSelInspAction. The view comes from the service
            // provider, and its BindingContext is taken as the country view model.
            PopupLoading = true;
            PopupSelCountry.ChangeCanExecute();
            selCountryView = serviceProvider.GetRequiredService<SelCountryView>();
            (selCountryView.BindingContext as SelCountryViewModel).OnFinishedChooise += SelCountryViewModel_OnFinishedChooise;
            await navigationService.ShowPopupAsync(selCountryView).ContinueWith(async e =>
            {
                if (selCountryView != null)
                {
                    (selCountryView.BindingContext as SelCountryViewModel).OnFinishedChooise -= SelCountryViewModel_OnFinishedChooise;
                    selCountryView = null;
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    PopupLoading = false;
                    PopupSelCountry.ChangeCanExecute();
                });
            });
        }

        private async void SelCountryViewModel_OnFinishedChooise(object sender, PickerM args)
        {
            // Ignores null choices and countries whose Id is already listed, so duplicates by Id
            // never enter the list.
            if (args is not null && !DesCountryList.Any(c => c.Id == args.Id))
            {
                DesCountryList.Add(args);
            }
            (sender as SelCountryViewModel).OnFinishedChooise -= SelCountryViewModel_OnFinishedChooise;
            await navigationService.HidePopupAsync(selCountryView);
        }

        /// <summary>
        /// RelayCommand generates RemoveDesCountryCommand from this method. A removal raises the
        /// collection's Remove action, which rebuilds DesCountry.
        /// </summary>
        [RelayCommand]
        void RemoveDesCountry(object item)
        {
            if (item is not null && item is PickerM country)
            {
                DesCountryList.Remove(country);
            }
        }
        #endregion
    }
}
