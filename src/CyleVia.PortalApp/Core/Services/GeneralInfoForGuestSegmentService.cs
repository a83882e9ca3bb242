/*
 * Backs the general-information step of a guest booking form: it fills the form from the loaded
 * inspection record and form XML, keeps derived flags and messages in step with user edits, and
 * writes the result into a guest booking input. LoadDetails fills the fields, with
 * BeforeLoadDetails and AfterLoadDetails around it: BeforeLoadDetails builds the pick lists that
 * LoadDetails looks values up in, and AfterLoadDetails sets the flags that Assembling reads to
 * decide which fields it sends. The class listens to its own PropertyChanged to recompute labels
 * and validation messages. Two popups, one for the vendor and one for countries, share the
 * PopupLoading flag that disables both commands while either popup is opening or open.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.ObjectModel;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Users;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Popup;
namespace CyleVia.PortalApp.Core.Services
{
    using Models = CyleVia.PortalApp.Models;
    public partial class GeneralInfoForGuestSegmentService : InspectionSegmentService, IPopupContainerViewModelBase
    {
        private readonly INavigationService navigationService;
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Holds the vendor popup from the moment AddVendorAction creates it until its
        /// ShowPopupAsync continuation detaches the handler and clears it;
        /// EditVendorViewModel_OnFinishedChooise hides whatever popup this field holds then.
        /// </summary>
        Popup? editVendorView;
        [ObservableProperty]
        private bool _hasRepresentatives;
        /// <summary>
        /// Bound to a Yes/No choice; the PropertyChanged handler sets HasRepresentatives to true
        /// only for the exact text "Yes", so the default "No" leaves it false.
        /// </summary>
        [ObservableProperty]
        private string _hasRepresentativesValue = "No";
        [ObservableProperty]
        private string? _representatives;
        [ObservableProperty]
        private bool _isContactFactory;
        [ObservableProperty]
        private string _clientReference;
        [ObservableProperty]
        private string? _planDateText;
        [ObservableProperty]
        private string? _notAllowedChangeDateText;
        [ObservableProperty]
        private bool _hasNotAllowedChangeDateText;
        [ObservableProperty]
        private bool _hasGeneralInfoPSI;
        [ObservableProperty]
        private string? _misDate;
        [ObservableProperty]
        private string? _destinationCountryNameEn;
        [ObservableProperty]
        private bool _hasGeneralInfoCLS;
        [ObservableProperty]
        private string? _container20;
        [ObservableProperty]
        private string _container40;
        [ObservableProperty]
        private string _container40HQ;
        [ObservableProperty]
        private string _containerOther;
        [ObservableProperty]
        private string _containerOtherQty;
        [ObservableProperty]
        private string? _serviceLower;
        [ObservableProperty]
        private bool _showDestCountry;
        [ObservableProperty]
        private SearchItemM _announceType;
        [ObservableProperty]
        private string? _announceTypeName;
        [ObservableProperty]
        private DateTime _inspectionEndDate;
        [ObservableProperty]
        private SearchItemM _memberType;
        [ObservableProperty]
        private string? _memberTypeName;
        [ObservableProperty]
        private string _sedexCompanyNo;
        [ObservableProperty]
        private string _sedexSiteNo;
        [ObservableProperty]
        private bool _isSedexAnnounce;
        [ObservableProperty]
        private bool _isSedexMember;
        [ObservableProperty]
        private SetInspFactoryInput _factoryInput;
        [ObservableProperty]
        private bool _hasOtherVendorContact;
        /// <summary>
        /// Kept as the opposite of HasOtherVendorContact by BeforeLoadDetails, AddNewContact and
        /// DeleteOtherContact, so the form shows either the second contact or the button to add
        /// one.
        /// </summary>
        [ObservableProperty]
        bool _canAddOtherContact;
        [ObservableProperty]
        public string? _companyName;
        [ObservableProperty]
        public string? _conEnglishName;
        [ObservableProperty]
        public string? _conTel;
        [ObservableProperty]
        public string? _conMobile;
        [ObservableProperty]
        public string? _conEmail;
        [ObservableProperty]
        public string? _conOtherEnglishName;
        [ObservableProperty]
        public string? _conOtherTel;
        [ObservableProperty]
        public string? _conOtherMobile;
        [ObservableProperty]
        public string? _conOtherEmail;
        [ObservableProperty]
        private string? _serviceType;
        [ObservableProperty]
        private DateTime? _inspectionDate;
        [ObservableProperty]
        private bool _isNotAllowChangeDate;
        [ObservableProperty]
        private DateTime? _shipmentDate;
        [ObservableProperty]
        private bool _hasShipmentDateValidate;
        /// <summary>
        /// Starts true and is cleared by AfterLoadDetails for audits and for the CLS type; while
        /// false, ShipmentDateValidate always passes and Assembling sends a null ShipmentDate.
        /// </summary>
        [ObservableProperty]
        private bool _hasShipmentDate = true;
        [ObservableProperty]
        private ObservableCollection<PickerM>? _desCountryList;
        [ObservableProperty]
        private string? _desCountry;
        [ObservableProperty]
        private bool _hasSedexGeneralInfo;
        [ObservableProperty]
        private ObservableCollection<SearchItemM> _announceTypeList;
        [ObservableProperty]
        private bool _hasExpectedAuditEndDate;
        [ObservableProperty]
        private ObservableCollection<SearchItemM> _auditedFactoryList;
        [ObservableProperty]
        private bool _hasSedexMember;
        [ObservableProperty]
        private ObservableCollection<SearchItemM> _inspTypeList = new();
        [ObservableProperty]
        private bool _hasClsGeneralInfo;
        [ObservableProperty]
        private ObservableCollection<PickerM>? _containerPickList;
        [ObservableProperty]
        private PickerM _clsTwentyContainer;
        [ObservableProperty]
        private PickerM _clsFortyContainer;
        [ObservableProperty]
        private PickerM _clsFortyHQContainer;
        [ObservableProperty]
        private DateTime? _minDate;
        [ObservableProperty]
        private bool _showInfoShipmentDate;
        /// <summary>
        /// Set together with CQValErrorMsg by OnClsContainerChanged; Validate repeats the same test
        /// but does not touch these two fields.
        /// </summary>
        [ObservableProperty]
        private bool _hasCQValErrorMsg;
        [ObservableProperty]
        private string _cQValErrorMsg;

        /// <summary>
        /// The CanExecute lambdas read PopupLoading, so both commands become disabled once a popup
        /// action sets the flag and calls ChangeCanExecute. The class subscribes to its own
        /// PropertyChanged here, and Dispose removes that subscription.
        /// </summary>
        public GeneralInfoForGuestSegmentService(INavigationService navigationService,
            IServiceProvider serviceProvider,
            InspectionSegmentServiceConfig config) : base(config)
        {
            AddVendorCommand = new Command<string>(AddVendorAction, o => !PopupLoading);
            PopupSelCountry = new Command(PopupSelCountryAction, o => !PopupLoading);
            PropertyChanged += GeneralInfoForGuestSegmentService_PropertyChanged;
            this.navigationService = navigationService;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Only removals rebuild DesCountry, from the names still in the list; removing B from A,
        /// B, C gives "A,C". Additions leave DesCountry as it was.
        /// </summary>
        void DesCountryList_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
            {
                DesCountry = string.Join(',', DesCountryList.Select(c => c.Value));
            }
        }
        /// <summary>
        /// Reacts to the class's own property changes. Setters generated from [ObservableProperty]
        /// raise PropertyChanged only when the value actually changes, so assigning the same item
        /// again does not rerun these branches. The properties set in here raise the event again,
        /// but their names match none of the branches, so the handler does not recurse further.
        /// </summary>
        private async void GeneralInfoForGuestSegmentService_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any edit to one of the three container pickers or to the other quantity re-runs the
            // container check, so the error message updates while the user types.
            if (e.PropertyName is "ContainerOtherQty" or "ClsTwentyContainer" or "ClsFortyContainer" or "ClsFortyHQContainer")
            {
                OnClsContainerChanged(ContainerOtherQty);
            }
            // Only id "5" turns on the expected audit end date and IsSedexAnnounce. An id other
            // than "1", "5" or "10" clears those flags but leaves AnnounceTypeName with its
            // previous text.
            if (e.PropertyName == "AnnounceType")
            {
                if (AnnounceType != null)
                {
                    HasExpectedAuditEndDate = AnnounceType.Id == "5";
                    IsSedexAnnounce = AnnounceType.Id == "5";
                    if (AnnounceType.Id == "1")
                        AnnounceTypeName = "Announced audit";
                    else if (AnnounceType.Id == "5")
                    {
                        IsSedexAnnounce = true;
                        AnnounceTypeName = "Semi-announced audit";
                    }
                    else if (AnnounceType.Id == "10")
                        AnnounceTypeName = "Unannounced audit";
                }
                else
                {
                    HasExpectedAuditEndDate = false;
                    AnnounceTypeName = null;
                }
            }
            // HasSedexMember and IsSedexMember are true only for id "1". Id "0" only changes the
            // name text, and any other id leaves the name as it was.
            if (e.PropertyName == "MemberType")
            {
                if (MemberType != null)
                {
                    HasSedexMember = MemberType.Id == "1";
                    IsSedexMember = MemberType.Id == "1";
                    if (MemberType.Id == "1")
                    {
                        MemberTypeName = " Sedex member";
                        IsSedexMember = true;
                    }
                    else if (MemberType.Id == "0")
                        MemberTypeName = "Non-Sedex member";
                }
                else
                {
                    HasSedexMember = false;
                    MemberTypeName = null;
                    IsSedexMember = false;
                }
            }
            if (e.PropertyName == "HasRepresentativesValue")
            {
                HasRepresentatives = HasRepresentativesValue == "Yes";
            }
        }
        /// <summary>
        /// Builds the container, announce type and member type lists that LoadDetails later
        /// searches with FirstOrDefault, so these lists must exist before LoadDetails runs. It also
        /// sets the two contact flags from whether a second contact name is already present.
        /// </summary>
        protected override async Task BeforeLoadDetails()
        {
            await Task.Run(() =>
            {
                InitContainerList();
                InitAnnounceTypeList();
                InitAuditedFactoryList();
                // A non-empty second contact name shows that contact's fields and hides the add
                // button; an empty one does the reverse, so the two flags are always opposite
                // here.
                if (!string.IsNullOrEmpty(ConOtherEnglishName))
                {
                    HasOtherVendorContact = true;
                    CanAddOtherContact = false;
                }
                else
                {
                    CanAddOtherContact = true;
                    HasOtherVendorContact = false;
                }
            });
        }
        /// <summary>
        /// Sets the flags that depend on the service kind after the details are loaded. Audits get
        /// the "Audit" label and never ask for a shipment date; among audits, the Sedex section
        /// appears only for the SA type when IsSedex is true.
        /// </summary>
        protected override async Task AfterLoadDetails()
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
                    // Turning this off makes ShipmentDateValidate pass and Assembling send no
                    // shipment date for every audit.
                    HasShipmentDate = false;
                }
                else
                {
                    ServiceType = "Inspection";
                    // Among inspections only CLS shows the container section, and it also drops
                    // the shipment date; other inspection types keep HasShipmentDate at its
                    // default of true.
                    if (Insp.ServiceTypeId == (int)EnumServiceType.CLS)
                    {
                        HasClsGeneralInfo = true;
                        HasShipmentDate = false;
                    }
                }
            });
        }
        /// <summary>
        /// Writes isValid in both branches, so the caller's starting value does not matter. The
        /// shipment date part has a side effect: ShipmentDateValidate sets HasShipmentDateValidate
        /// when it fails, so calling Validate can make the date error appear on screen.
        /// </summary>
        public override void Validate(ref bool isValid)
        {
            // The booking is invalid for service type 1241 when ContainerOtherQty is a number
            // that is not a whole count from 0 to 255, or when all three picked counts and the other quantity
            // are empty or zero. It is also invalid for any type that fails the shipment date
            // check. This repeats the test in OnClsContainerChanged, so a change to one must be
            // matched in the other.
            if ((Insp.ServiceTypeId == (int)EnumServiceType.CLS
                && ((ValidataionHelper.IsDecimal(ContainerOtherQty) && !(ValidataionHelper.IsInt(ContainerOtherQty) && byte.TryParse(ContainerOtherQty, out _)))
                || ((ClsTwentyContainer == null || ClsTwentyContainer.Value == "" || ClsTwentyContainer.Value == "0")
                && (ClsFortyContainer == null || ClsFortyContainer.Value == "" || ClsFortyContainer.Value == "0")
                && (ClsFortyHQContainer == null || ClsFortyHQContainer.Value == "" || ClsFortyHQContainer.Value == "0")
                && (string.IsNullOrWhiteSpace(ContainerOtherQty) || !ValidataionHelper.IsInt(ContainerOtherQty) || Convert.ToInt32(ContainerOtherQty) == 0))))
                || !ShipmentDateValidate())
            {
                isValid = false;
            }
            else
            {
                isValid = true;
            }
        }
        /// <summary>
        /// Fails only when a shipment date is required, both dates are set, and the inspection day
        /// is on or after the shipment day. For example, the same calendar day on both fails, while
        /// a shipment one day later passes. Times of day are dropped before comparing. A failure
        /// sets HasShipmentDateValidate to true, and this method never sets it back to false;
        /// OnInspDateChanged does that.
        /// </summary>
        bool ShipmentDateValidate()
        {
            if (HasShipmentDate)
            {
                if (InspectionDate.HasValue && ShipmentDate.HasValue)
                {
                    if (InspectionDate.Value.Date >= ShipmentDate.Value.Date)
                    {
                        HasShipmentDateValidate = true;
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies the form into obj only when it is a SetGuestBookingInput; any other object is
        /// left untouched. It reads DesCountryList without a null check, so LoadDetails must have
        /// assigned that list before this is called.
        /// </summary>
        public override void Assembling(ref object obj)
        {
            // The selected countries are flattened into comma-joined strings, for example ids
            // "3,7" with names "A,B".
            string id = TextHelper.ListToString(DesCountryList.Select(s => s.Id).ToList(), ",");
            string name = TextHelper.ListToString(DesCountryList.Select(s => s.Value).ToList(), ",");
            string nameEn = TextHelper.ListToString(DesCountryList.Select(s => s.Value).ToList(), ",");

            if (obj is Models.Inspections.SetGuestBookingInput guestBookingInput)
            {
                guestBookingInput.InspectionDate = InspectionDate;
                guestBookingInput.InspectionType = 1;
                guestBookingInput.ClientReference = ClientReference;
                // The check box becomes a byte flag: 1 when the factory may not change the date,
                // otherwise 0.
                guestBookingInput.NotAllowedChangeDate = Convert.ToByte(IsNotAllowChangeDate ? 1 : 0);
                guestBookingInput.ShipmentDate = HasShipmentDate ? ShipmentDate : null;
                // The three destination fields are sent only when the joined id string passes
                // IsIntArrayString; otherwise all three are sent as empty strings, never a mix.
                guestBookingInput.DestCountryId = ValidataionHelper.IsIntArrayString(id, ',') ? id : "";
                guestBookingInput.DestCountryName = ValidataionHelper.IsIntArrayString(id, ',') ? name : "";
                guestBookingInput.DestCountryNameEn = ValidataionHelper.IsIntArrayString(id, ',') ? nameEn : "";
                // Container counts are sent only when the CLS section is shown and the picked
                // value is an integer. Picker values run from 0 to 10, so they always fit in a
                // byte.
                guestBookingInput.Container20 = HasClsGeneralInfo && ClsTwentyContainer != null && ValidataionHelper.IsInt(ClsTwentyContainer.Value) ? Convert.ToByte(ClsTwentyContainer.Value) : null;
                guestBookingInput.Container40 = HasClsGeneralInfo && ClsFortyContainer != null && ValidataionHelper.IsInt(ClsFortyContainer.Value) ? Convert.ToByte(ClsFortyContainer.Value) : null;
                guestBookingInput.Container40HQ = HasClsGeneralInfo && ClsFortyHQContainer != null && ValidataionHelper.IsInt(ClsFortyHQContainer.Value) ? Convert.ToByte(ClsFortyHQContainer.Value) : null;
                // Convert.ToByte throws for numbers above 255. Validate rejects such quantities
                // for CLS bookings, so this line relies on Validate having passed before
                // Assembling is called.
                guestBookingInput.ContainerOtherQty = HasClsGeneralInfo && ValidataionHelper.IsInt(ContainerOtherQty) ? Convert.ToByte(ContainerOtherQty) : null;
                guestBookingInput.ContainerOther = HasClsGeneralInfo ? ContainerOther : null;
                // The audit standard depends only on IsSedex, not on the service type, so
                // inspections also get a value here.
                guestBookingInput.AuditStandard = IsSedex ? "SMETA" : "SA8000";
                guestBookingInput.InspectionEndDate = InspectionEndDate;
                // An unselected announce or member type is sent as an empty string rather than
                // null.
                guestBookingInput.AnnouncedType = AnnounceType != null ? AnnounceType.Id : "";
                guestBookingInput.MemberType = MemberType != null ? MemberType.Id : "";
                guestBookingInput.SedexCompanyNo = SedexCompanyNo;
                guestBookingInput.SedexSiteNo = SedexSiteNo;
                guestBookingInput.CompanyName = CompanyName;
                guestBookingInput.Representatives = Representatives;
                guestBookingInput.CompanyName = CompanyName;
                List<Models.Inspections.SetBookingContactInput> contacts = new()
                {
                    new Models.Inspections.SetBookingContactInput() { Name = ConEnglishName, Email = ConEmail },
                };
                // The first contact is always sent, even with empty fields. The second is added
                // only when its English name is non-empty; the visibility flag from
                // DeleteOtherContact is not checked.
                if (!string.IsNullOrEmpty(ConOtherEnglishName))
                {
                    contacts.Add(new Models.Inspections.SetBookingContactInput() { Name = ConOtherEnglishName, Email = ConOtherEmail });
                }
                guestBookingInput.UserContact = contacts;
                guestBookingInput.Factory = FactoryInput;
                (long timestamp, string sign) = GetGuestBookingSign();
                // The timestamp and sign pair from GetGuestBookingSign is copied onto the input
                // after every other field has been set.
                guestBookingInput.Timestamp = timestamp;
                guestBookingInput.Sign = sign;
            }
        }
        /// <summary>
        /// Builds the announce type choices whose ids "1", "5" and "10" the PropertyChanged handler
        /// and LoadDetails match against; those places must change along with these ids.
        /// </summary>
        void InitAnnounceTypeList()
        {
            List<SearchItemM> announceTyps = new() {
                new() { Id = "1", Value = "Announced audit" },
                new() { Id = "5", Value = "Semi-announced audit" },
                new() { Id = "10", Value = "Unannounced audit" }
            };
            AnnounceTypeList = new(announceTyps);
        }
        /// <summary>
        /// Builds the member type choices. The id "1" is the one the PropertyChanged handler treats
        /// as a Sedex member, and "0" as a non-member.
        /// </summary>
        void InitAuditedFactoryList()
        {
            List<SearchItemM> factoryTypes = new() {
                new() { Id = "1", Value = "Sedex member" },
                new() { Id = "0", Value = "Non-Sedex member" },
            };
            AuditedFactoryList = new(factoryTypes);
        }
        /// <summary>
        /// Builds the picker values 0 to 10 shared by all three container pickers. Ids equal
        /// values, so LoadDetails can look up a stored count by its id.
        /// </summary>
        void InitContainerList()
        {
            ContainerPickList = new()
            {
                new (){ Id = "0", Value="0"},
                new (){ Id = "1", Value="1"},
                new (){ Id = "2", Value="2"},
                new (){ Id = "3", Value="3"},
                new (){ Id = "4", Value="4"},
                new (){ Id = "5", Value="5"},
                new (){ Id = "6", Value="6"},
                new (){ Id = "7", Value="7"},
                new (){ Id = "8", Value="8"},
                new (){ Id = "9", Value="9"},
                new (){ Id = "10", Value="10"},
            };
            // Each picker starts on the "0" item, so a count that LoadDetails cannot find in the
            // list leaves the picker at zero.
            ClsTwentyContainer = ContainerPickList.FirstOrDefault(s => s.Id == "0");
            ClsFortyContainer = ContainerPickList.FirstOrDefault(s => s.Id == "0");
            ClsFortyHQContainer = ContainerPickList.FirstOrDefault(s => s.Id == "0");
        }
        /// <summary>
        /// Sets the on-screen container error from the current properties, not from its argument.
        /// Two examples: "2.5" when the helper treats it as a number gives the integer message; all
        /// pickers at "0" and an empty quantity give the zero-total message. Any picked count above
        /// zero, or a quantity such as "3", clears the message.
        /// </summary>
        public void OnClsContainerChanged(object newValue)
        {
            // A number that is not a whole count from 0 to 255 (the byte the booking sends) takes
            // priority over the zero-total message.
            if (ValidataionHelper.IsDecimal(ContainerOtherQty) && !(ValidataionHelper.IsInt(ContainerOtherQty) && byte.TryParse(ContainerOtherQty, out _)))
            {
                HasCQValErrorMsg = true;
                CQValErrorMsg = "The total value can only be an integer.";
            }
            else
            {
                // A blank, non-integer or zero quantity counts as zero here, so the total fails
                // only when every picker is also empty or "0".
                if ((ClsTwentyContainer == null || ClsTwentyContainer.Value == "" || ClsTwentyContainer.Value == "0")
                    && (ClsFortyContainer == null || ClsFortyContainer.Value == "" || ClsFortyContainer.Value == "0")
                    && (ClsFortyHQContainer == null || ClsFortyHQContainer.Value == "" || ClsFortyHQContainer.Value == "0")
                    && (string.IsNullOrWhiteSpace(ContainerOtherQty) || !ValidataionHelper.IsInt(ContainerOtherQty) || Convert.ToInt32(ContainerOtherQty) == 0))
                {
                    HasCQValErrorMsg = true;
                    CQValErrorMsg = "The total value could not be zero.";
                }
                else
                {
                    CQValErrorMsg = "";
                    HasCQValErrorMsg = false;
                }
            }
        }
        /// <summary>
        /// Refreshes two date hints. The conflict flag is recomputed only when newValue is
        /// non-null; a null argument leaves the flag as it was.
        /// </summary>
        public void OnInspDateChanged(object newValue)
        {
            // Same rule as ShipmentDateValidate, but here the flag is also cleared when the dates
            // no longer conflict.
            if (newValue != null)
            {
                DateTime? inspDate = InspectionDate?.Date;
                DateTime? shipDate = ShipmentDate?.Date;
                if (inspDate != null && shipDate != null && inspDate >= shipDate)
                {
                    HasShipmentDateValidate = true;
                }
                else
                {
                    HasShipmentDateValidate = false;
                }

            }
            // The info hint appears when shipment is no more than two days after inspection. With
            // inspection on day 10, a shipment on day 12 shows it and day 13 hides it. The
            // conflict case, with shipment on or before the inspection, also shows it.
            DateTime? validDate = InspectionDate?.Date.AddDays(2);
            DateTime? shipmentDate = ShipmentDate?.Date;
            if (validDate != null && shipmentDate != null && validDate >= shipmentDate)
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
        /// <summary>
        /// Fills the form from Insp and the form XML. The switch sets type-specific labels, dates
        /// and flags. After it, values common to all types are set: fixed default dates,
        /// destination countries and container pickers. Reads ContainerPickList, AnnounceTypeList
        /// and AuditedFactoryList, which must already be built.
        /// </summary>
        protected override async Task LoadDetails()
        {
            await Task.Run(() =>
            {
                List<PickerM> desList = new();
               
                // FA, FAS and SA count as audits in the wording; every other type, including one
                // that matches no case below, reads as "inspection".
                ServiceLower = Insp.ServiceTypeId == (int)EnumServiceType.FA
                    || Insp.ServiceTypeId == (int)EnumServiceType.FAS
                    || Insp.ServiceTypeId == (int)EnumServiceType.SA
                    ? "audit" : "inspection";
                // A service type with no case leaves the labels and dates unset. The code after
                // the switch still runs for it.
                switch (Insp.ServiceTypeId)
                {
                    case (int)EnumServiceType.CLS:
                        ClientReference = Insp.ClientReference;
                        PlanDateText = "Inspection Date";
                        InspectionDate = Insp.InspectionDate;
                        // The warning text contains HTML markup, so it is meant for a view that
                        // renders HTML. An empty string means no warning, and
                        // HasNotAllowedChangeDateText is derived from that below.
                        NotAllowedChangeDateText = Insp.NotAllowedChangeDate == 1 ? "<span style='color:red;'>Do not allow factory to change this date</span>" : "";
                        HasGeneralInfoCLS = true;
                        ShowDestCountry = true;
                        string container20Ac = XmlHelper.GetNodeValue("Root/Forms/Container20");
                        string container40Ac = XmlHelper.GetNodeValue("Root/Forms/Container40");
                        string container40HQAc = XmlHelper.GetNodeValue("Root/Forms/Container40HQ");
                        string containerOtherAc = XmlHelper.GetNodeValue("Root/Forms/ContainerOther");
                        string containerOtherQtyAc = XmlHelper.GetNodeValue("Root/Forms/ContainerOtherQty");
                        // These string copies of the container counts use "0" for any value that
                        // is not an integer. A missing ContainerOther becomes an empty string, and
                        // a non-integer other quantity also becomes empty.
                        Container20 = ValidataionHelper.IsInt(container20Ac) ? container20Ac : "0";
                        Container40 = ValidataionHelper.IsInt(container40Ac) ? container40Ac : "0";
                        Container40HQ = ValidataionHelper.IsInt(container40HQAc) ? container40HQAc : "0";
                        ContainerOther = containerOtherAc != null ? containerOtherAc : "";
                        ContainerOtherQty = ValidataionHelper.IsInt(containerOtherQtyAc) ? containerOtherQtyAc : "";
                        break;
                    case (int)EnumServiceType.PSI or (int)EnumServiceType.DPI or (int)EnumServiceType.PM or (int)EnumServiceType.FI:
                        ClientReference = Insp.ClientReference;
                        PlanDateText = "Requested Date (requested by the client)";
                        InspectionDate = Insp.InspectionDate;
                        NotAllowedChangeDateText = Insp.NotAllowedChangeDate == 1 ? "<span style='color:red;'>Do not allow factory to change this date</span>" : "";
                        HasGeneralInfoPSI = true;
                        ShowDestCountry = true;
                        // A range of two MMM/dd/yyyy dates joined by " ~ " is shown only when an
                        // end date exists and differs from the start. Otherwise only the start is
                        // shown. When only the end date is set, the text starts with " ~ ".
                        if (Insp.MisEndDate != null && Insp.MisStartDate != Insp.MisEndDate)
                        {
                            MisDate = Insp.MisStartDate?.ToString("MMM/dd/yyyy") + " ~ " + Insp.MisEndDate?.ToString("MMM/dd/yyyy");
                        }
                        else
                        {
                            MisDate = Insp.MisStartDate?.ToString("MMM/dd/yyyy");
                        }
                        // With no start date the text is empty or null, and it becomes "To be
                        // confirmed".
                        if (string.IsNullOrWhiteSpace(MisDate))
                        {
                            MisDate = "To be confirmed";
                        }
                        ShipmentDate = Insp.ShipmentDate;
                        break;
                    case (int)EnumServiceType.SA or (int)EnumServiceType.FA or (int)EnumServiceType.FAS:
                        IsContactFactory = XmlHelper.GetNodeValue("Root/Forms/IsContactFactoryFirst") == "1";
                        ClientReference = Insp.ClientReference;
                        PlanDateText = "Expected Audit Start Date:";
                        InspectionDate = Insp.InspectionDate;
                        NotAllowedChangeDateText = Insp.NotAllowedChangeDate == 1 ? "<span style='color:red;'>Do not allow factory to change this date</span>" : "";
                        // SA hides the destination country; FA and FAS show it.
                        ShowDestCountry = Insp.ServiceTypeId != (int)EnumServiceType.SA;
                        if (IsSedex)
                        {
                            SedexCompanyNo = XmlHelper.GetNodeValue("Root/Forms/SedexCompanyNo");
                            SedexSiteNo = XmlHelper.GetNodeValue("Root/Forms/SedexSiteNo");
                            string announceTypeId = XmlHelper.GetNodeValue("Root/Forms/SmetaAnnounce");
                            string memberTypeId = XmlHelper.GetNodeValue("Root/Forms/MemberType");
                            // Setting AnnounceType raises PropertyChanged. The handler then sets
                            // IsSedexAnnounce when the id is "5". This happens before PlanDateText
                            // reads it, so these steps must keep their order.
                            AnnounceType = AnnounceTypeList.FirstOrDefault(c => c.Id == announceTypeId);
                            MemberType = AuditedFactoryList.FirstOrDefault(c => c.Id == memberTypeId);
                            // An end date that does not parse falls back to the current date at
                            // UTC+8 plus three days, with the time dropped.
                            string endDateStr = XmlHelper.GetNodeValue("Root/Forms/AuditEndDate");
                            if (ValidataionHelper.IsDateTime(endDateStr))
                            {
                                InspectionEndDate = DateTime.Parse(endDateStr);
                            }
                            else
                            {
                                InspectionEndDate = DateTime.UtcNow.AddHours(8).AddDays(3).Date;
                            }
                            PlanDateText = IsSedexAnnounce ? "Expected Audit Start Date:" : "Expected Audit Date:";
                        }
                        break;
                    case (int)EnumServiceType.SC:
                        ClientReference = Insp.ClientReference;
                        PlanDateText = "Requested Date (requested by the client)";
                        InspectionDate = Insp.InspectionDate;
                        NotAllowedChangeDateText = Insp.NotAllowedChangeDate == 1 ? "<span style='color:red;'>Do not allow factory to change this date</span>" : "";
                        HasGeneralInfoPSI = true;
                        ShowDestCountry = true;
                        if (Insp.MisEndDate != null && Insp.MisStartDate != Insp.MisEndDate)
                        {

                            MisDate = Insp.MisStartDate?.ToString("MMM/dd/yyyy") + " ~ " + Insp.MisEndDate?.ToString("MMM/dd/yyyy");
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
                    case (int)EnumServiceType.SP:
                        ClientReference = Insp.ClientReference;
                        PlanDateText = "Requested Date (requested by the client)";
                        InspectionDate = Insp.InspectionDate;
                        NotAllowedChangeDateText = Insp.NotAllowedChangeDate == 1 ? "<span style='color:red;'>Do not allow factory to change this date</span>" : "";
                        HasGeneralInfoPSI = true;
                        ShowDestCountry = true;
                        if (Insp.MisEndDate != null && Insp.MisStartDate != Insp.MisEndDate)
                        {
                            MisDate = Insp.MisStartDate?.ToString("MMM/dd/yyyy") + " ~ " + Insp.MisEndDate?.ToString("MMM/dd/yyyy");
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
                // Everything from here on runs for every service type, after the switch.
                DestinationCountryNameEn = Insp.DestinationCountryName_En;
                if (!string.IsNullOrWhiteSpace(NotAllowedChangeDateText))
                {
                    // This only ever sets the flag to true; it is not cleared when the text is
                    // empty.
                    HasNotAllowedChangeDateText = true;
                }
                IsNotAllowChangeDate = Insp.NotAllowedChangeDate == 1;
                // These two assignments replace whatever dates the switch loaded. The form always
                // starts with the inspection date two days and the shipment date three days after
                // today, both taken at UTC+8, so the one-day gap passes ShipmentDateValidate.
                InspectionDate = DateTime.UtcNow.AddHours(8).AddDays(2).Date;
                ShipmentDate = DateTime.UtcNow.AddHours(8).AddDays(3).Date;
                // Countries are rebuilt only from a valid comma-separated id list whose item count
                // equals the name count. For example, ids "3,7" with names "A,B" give two items;
                // ids "3,7" with one name give an empty list and DesCountry is left unchanged.
                if (ValidataionHelper.IsIntArrayString(Insp.DestinationCountryId, ','))
                {
                    var countryIdList = Insp.DestinationCountryId.Split(',');
                    var countryNameList = Insp.DestinationCountryName_En.Split(',');
                    if (countryIdList.Count() == countryNameList.Count())
                    {
                        for (int i = 0; countryIdList.Count() > i; i++)
                        {
                            desList.Add(new()
                            {
                                Id = countryIdList[i],
                                Value = countryNameList[i]
                            });
                        }
                        DesCountry = Insp.DestinationCountryName_En;
                    }
                }
                string container20 = XmlHelper.GetNodeValue("Root/Forms/Container20");
                string container40 = XmlHelper.GetNodeValue("Root/Forms/Container40");
                string container40HQ = XmlHelper.GetNodeValue("Root/Forms/Container40HQ");
                string containerOther = XmlHelper.GetNodeValue("Root/Forms/ContainerOther");
                string containerOtherQty = XmlHelper.GetNodeValue("Root/Forms/ContainerOtherQty");
                // A blank XML value selects "0". A value outside 0 to 10 finds nothing, and the
                // null check below keeps the picker's current item, which is "0" from
                // InitContainerList.
                var container20Sel = !string.IsNullOrWhiteSpace(container20) ? ContainerPickList.FirstOrDefault(s => s.Id == container20) : ContainerPickList.FirstOrDefault(s => s.Id == "0");
                if (container20Sel != null)
                {
                    ClsTwentyContainer = container20Sel;
                }
                var container40Sel = !string.IsNullOrWhiteSpace(container40) ? ContainerPickList.FirstOrDefault(s => s.Id == container40) : ContainerPickList.FirstOrDefault(s => s.Id == "0");
                if (container40Sel != null)
                {
                    ClsFortyContainer = container40Sel;
                }
                var container40HQSel = !string.IsNullOrWhiteSpace(container40HQ) ? ContainerPickList.FirstOrDefault(s => s.Id == container40HQ) : ContainerPickList.FirstOrDefault(s => s.Id == "0");
                if (container40HQSel != null)
                {
                    ClsFortyHQContainer = container40HQSel;
                }
                // These two lines run for every type, so the CLS-specific assignments in the
                // switch are overwritten with the same rules applied again.
                ContainerOther = containerOther != null ? containerOther : "";
                ContainerOtherQty = ValidataionHelper.IsInt(containerOtherQty) ? containerOtherQty : "";
                // A new collection replaces the old one each time this runs, and the removal
                // handler is attached to the new one only. Dispose detaches it from whichever
                // collection the property holds at that time.
                DesCountryList = new(desList);
                DesCountryList.CollectionChanged += DesCountryList_CollectionChanged;
            });
        }
        /// <summary>
        /// Hides both popups through the navigation service, whichever of the two fields is
        /// currently set.
        /// </summary>
        public async Task CloseAllPopup()
        {
            await navigationService.HidePopupAsync(selCountryView);
            await navigationService.HidePopupAsync(editVendorView);
        }
        /// <summary>
        /// Opens the vendor editor popup. PopupLoading is set first and the command is refreshed,
        /// so a second tap cannot open another popup while this one is showing.
        /// </summary>
        private async void AddVendorAction(object parameter)
        {
            PopupLoading = true;
            AddVendorCommand.ChangeCanExecute();
            // Each call resolves a view model from the container and wraps it in a new view. The
            // finish event is wired before the popup is shown, so an early result is not missed.
            var vm = serviceProvider.GetRequiredService<EditVendorViewModel>();
            editVendorView = new EditVendorView(vm);
            ((editVendorView as EditVendorView).BindingContext as EditVendorViewModel).OnFinishedEdit += EditVendorViewModel_OnFinishedChooise;

            // The continuation runs once the show task completes. Removing the handler again is
            // harmless even if EditVendorViewModel_OnFinishedChooise already removed it, because
            // removing a handler that is not attached has no effect.
            await navigationService.ShowPopupAsync(editVendorView).ContinueWith(async e =>
            {
                if (editVendorView != null)
                {
                    ((editVendorView as EditVendorView).BindingContext as EditVendorViewModel).OnFinishedEdit -= EditVendorViewModel_OnFinishedChooise;
                    editVendorView = null;
                }

                // ContinueWith may run off the UI thread, so the flag reset and the CanExecute
                // refresh are sent back to the main thread.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    PopupLoading = false;
                    AddVendorCommand.ChangeCanExecute();
                });
            });
        }

        /// <summary>
        /// Turns the vendor chosen in the popup into FactoryInput, unsubscribes itself, and hides
        /// the popup.
        /// </summary>
        private async void EditVendorViewModel_OnFinishedChooise(object? sender, SelVendorListM args)
        {
            // Missing text fields become empty strings. Ids that are missing or not integers
            // become -1 ("-1" for city and province). FactoryId is null unless the id is a valid
            // Guid. For example, a CountryId of "abc" becomes -1.
            FactoryInput = new SetInspFactoryInput
            {
                FactoryId = ValidataionHelper.IsGuid(args.FactoryID) ? new Guid(args.FactoryID) : null,
                FactoryName = args.FactoryName != null ? args.FactoryName : "",
                FactoryNameEn = args.FactoryName_En != null ? args.FactoryName_En : "",
                CountryId = args.CountryId != null && ValidataionHelper.IsInt(args.CountryId) ? Convert.ToInt32(args.CountryId) : -1,
                Address = args.Address_En != null ? args.Address_En : "",
                City = args.CityId != null && ValidataionHelper.IsInt(args.CityId) ? args.CityId.ToString() : "-1",
                Province = args.ProvinceId != null && ValidataionHelper.IsInt(args.ProvinceId) ? args.ProvinceId.ToString() : "-1",
                Website = args.Website != null ? args.Website : "",
                Contacts = new List<SetContactInput>
                {
                    new() {
                        // The first contact is always marked primary with IsPrimary 1, even when
                        // its fields are empty.
                        ContactId = args.ConId,
                        ContactName = args.ConEnglishName,
                        Mobile = args.ConMobile,
                        Tel = args.ConTel,
                        Email = args.ConEmail,
                        IsPrimary = 1
                    },
                }
            };
            // The second contact is appended with IsPrimary 0 only when its English name is
            // present. It is added to the list already assigned to FactoryInput, which does not
            // raise a new change for FactoryInput.
            if (!string.IsNullOrEmpty(args.ConOtherEnglishName))
            {
                FactoryInput.Contacts.Add(new()
                {
                    ContactId = args.ConOtherId,
                    ContactName = args.ConOtherEnglishName,
                    Mobile = args.ConOtherMobile,
                    Tel = args.ConOtherTel,
                    Email = args.ConOtherEmail,
                    IsPrimary = 0
                });
            }
            (sender as EditVendorViewModel).OnFinishedEdit -= EditVendorViewModel_OnFinishedChooise;
            await navigationService.HidePopupAsync(editVendorView);
        }
        /// <summary>
        /// Opens the country picker popup; it is built in the constructor and disabled while
        /// PopupLoading is true.
        /// </summary>
        public Command PopupSelCountry { get; set; }
        /// <summary>
        /// Holds the country popup from PopupSelCountryAction until its continuation clears it;
        /// SelCountryViewModel_OnFinishedChooise and CloseAllPopup hide whatever it holds.
        /// </summary>
        Popup? selCountryView;
        bool _popupLoading;
        /// <summary>
        /// Written by hand instead of generated, so it raises PropertyChanged on every set, even
        /// when the value is unchanged. Both commands' CanExecute read it, but each action calls
        /// ChangeCanExecute only on its own command.
        /// </summary>
        public bool PopupLoading
        {
            get => _popupLoading; set
            {
                _popupLoading = value;
                OnPropertyChanged(nameof(PopupLoading));
            }
        }
        /// <summary>
        /// Same flow as AddVendorAction, but the view is resolved directly from the service
        /// provider and its binding context supplies the view model.
        /// </summary>
        private async void PopupSelCountryAction(object parameter)
        {
            PopupLoading = true;
            PopupSelCountry.ChangeCanExecute();
            selCountryView = serviceProvider.GetRequiredService<SelCountryView>();

            ((selCountryView as SelCountryView).BindingContext as SelCountryViewModel).OnFinishedChooise += SelCountryViewModel_OnFinishedChooise;

            // The continuation detaches the choice handler and clears the field after the popup's
            // show task completes; removing an already removed handler has no effect.
            await navigationService.ShowPopupAsync(selCountryView).ContinueWith(async e =>
            {
                if (selCountryView != null)
                {
                    ((selCountryView as SelCountryView).BindingContext as SelCountryViewModel).OnFinishedChooise -= SelCountryViewModel_OnFinishedChooise;
                    selCountryView = null;
                }

                // Moves the UI state reset back onto the main thread, because the continuation may
                // run elsewhere.
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    PopupLoading = false;
                    PopupSelCountry.ChangeCanExecute();
                });
            });
        }
        /// <summary>
        /// Adds the chosen country unless one with the same Id is already listed, so picking the
        /// same country twice leaves a single entry. A null choice adds nothing but still closes
        /// the popup.
        /// </summary>
        private async void SelCountryViewModel_OnFinishedChooise(object? sender, PickerM args)
        {
            if (args != null)
            {
                // The add raises an Add change, which DesCountryList_CollectionChanged ignores, so
                // DesCountry is not rebuilt here.
                if (!DesCountryList.Any(c => c.Id == args.Id))
                {
                    DesCountryList.Add(args);
                }
            }

            (sender as SelCountryViewModel).OnFinishedChooise -= SelCountryViewModel_OnFinishedChooise;
            await navigationService.HidePopupAsync(selCountryView);
        }
        /// <summary>
        /// Exposed as a generated command. Removing an item raises a Remove change, which makes
        /// DesCountryList_CollectionChanged rebuild DesCountry. A null argument or one that is not
        /// a PickerM does nothing.
        /// </summary>
        [RelayCommand]
        void RemoveDesCountry(object? item)
        {
            if (item != null && item is PickerM country)
            {
                DesCountryList.Remove(country);
            }
        }
        public Command<string> AddVendorCommand { get; set; }

        /// <summary>
        /// Shows the second contact block and hides the add button; DeleteOtherContact reverses
        /// both flags.
        /// </summary>
        [RelayCommand]
        public void AddNewContact()
        {
            HasOtherVendorContact = true;
            CanAddOtherContact = false;
        }
        /// <summary>
        /// Only hides the block. The second contact's fields keep their values, and Assembling
        /// decides from ConOtherEnglishName alone whether to send that contact.
        /// </summary>
        [RelayCommand]
        public void DeleteOtherContact()
        {
            HasOtherVendorContact = false;
            CanAddOtherContact = true;
        }
        /// <summary>
        /// Removes the two handlers this class attached. The null check covers disposal before
        /// LoadDetails has created the country list.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            PropertyChanged -= GeneralInfoForGuestSegmentService_PropertyChanged;
            if (DesCountryList != null)
            {
                DesCountryList.CollectionChanged -= DesCountryList_CollectionChanged;
            }
        }
    }
}
