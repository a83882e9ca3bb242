/*
 * Runs the product and AQL (sampling) part of an inspection booking. It loads the order items, the
 * level and AQL picker lists and the reference-sample fields, and keeps the sample size and
 * allowed-defect counts in step with the products and the current picks. It then copies everything
 * into a booking input. Every set of InspectionLevel, AQLCritical, AQLMajor or AQLMinor, and every
 * change to ProductDetailList, reruns UpdateAql, which overwrites SampleSize and the allowing
 * texts and numbers. LoadDetails looks up saved ids in the picker lists that BeforeLoadDetails
 * fills, so it finds matches only once those lists exist. Products are added or replaced through
 * an edit popup whose finished event writes back into ProductDetailList.
 */
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Data;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Popup;

namespace CyleVia.PortalApp.Core.Services
{
    public partial class ProductDetailSegmentService : ProductSegmentService, CyleVia.PortalApp.ViewModels.IPopupContainerViewModelBase
    {
        /// <summary>
        /// Holds the open edit popup so that CloseAllPopup and the finished handler can hide it;
        /// the continuation in PopupEditProductAction sets it back to null.
        /// </summary>
        private CommunityToolkit.Maui.Views.Popup? editProductView;
        [ObservableProperty] string? _savingReferenceSampleName;
        /// <summary>
        /// Set to true in LoadDetails only when SavingReferenceSampleTypeId is 1 or 3; nothing here
        /// resets it to false.
        /// </summary>
        [ObservableProperty]
        bool _hasRefSample;
        [ObservableProperty]
        string? _sampleCar;
        [ObservableProperty]
        string? _sampleCarTN;
        [ObservableProperty]
        bool _hasRefSampleReturn;
        /// <summary>
        /// True only when the return mode read from the form data equals "freight", ignoring case.
        /// </summary>
        [ObservableProperty]
        bool _hasRefSampleReturnCar;
        [ObservableProperty]
        string? _sampleReturnName;
        [ObservableProperty]
        string? _sampleReturnCar;
        [ObservableProperty]
        string? _sampleReturnCarTN;
        [ObservableProperty]
        bool _hasOrderItemList;
        [ObservableProperty]
        int _orderItemListCount;
        [ObservableProperty]
        string? _orderNo;
        [ObservableProperty]
        string? _productItemNo;
        [ObservableProperty]
        string? _mainQuantity;
        [ObservableProperty]
        string? _numOfPallets;
        [ObservableProperty]
        string? _numOfCartons;
        [ObservableProperty]
        string? _pcsPerCarton;
        [ObservableProperty]
        string? _cartonNum;
        [ObservableProperty]
        bool _hasClsProduct;
        /// <summary>
        /// LoadDetails replaces this collection, and the CollectionChanged handler is attached only
        /// to the new instance. Any other replacement would leave edits without a call to
        /// UpdateAql.
        /// </summary>
        [ObservableProperty]
        ObservableCollection<OrderProM> _productDetailList = new ObservableCollection<OrderProM>();
        /// <summary>
        /// AfterLoadDetails sets this to false for FI and CLS and to true for every other service
        /// type.
        /// </summary>
        [ObservableProperty]
        bool _hasSampleSize;
        /// <summary>
        /// Driven by AQLType through the PropertyChanged handler. Turning it false reapplies the
        /// default level and AQL picks.
        /// </summary>
        [ObservableProperty]
        bool _isQualityLimitCustom;
        [ObservableProperty]
        ObservableCollection<PickerM> _inspectionLevelList;
        /// <summary>
        /// Used by UpdateAql as the starting lookup value, and overwritten by UpdateAql except when
        /// the level id is 49. Assembling sends it as AqlSampleSize.
        /// </summary>
        [ObservableProperty]
        double _sampleSize;
        [ObservableProperty]
        bool _canEditSampleSize;
        [ObservableProperty]
        bool _hasCustomAQL;
        [ObservableProperty]
        ObservableCollection<PickerM> _aQLCriticalList = new ObservableCollection<PickerM>();
        [ObservableProperty]
        ObservableCollection<PickerM> _aQLMajorList = new ObservableCollection<PickerM>();
        [ObservableProperty]
        ObservableCollection<PickerM> _aQLMinorList = new ObservableCollection<PickerM>();
        [ObservableProperty]
        string? _aQLMajorAllowing;
        [ObservableProperty]
        string? _aQLCriticalAllowing;
        [ObservableProperty]
        string? _aQLMinorAllowing;
        /// <summary>
        /// When the level id is 49, UpdateAql leaves these unchanged, so values loaded from Insp or
        /// typed by the user are kept.
        /// </summary>
        [ObservableProperty]
        double _aQLCriticalAllowingNum;
        [ObservableProperty]
        double _aQLMajorAllowingNum;
        [ObservableProperty]
        double _aQLMinorAllowingNum;
        [ObservableProperty]
        bool _canEditAQLAllowingNum;
        /// <summary>
        /// Starts true. The IsQualityLimitCustom branch hides it only for PM service in standard
        /// mode.
        /// </summary>
        [ObservableProperty]
        bool _showAQLAllowing = true;
        [ObservableProperty]
        bool _showAQLAllowingText = true;
        [ObservableProperty]
        string? _aQLAllowingNumText;
        [ObservableProperty]
        bool _isAudit;
        [ObservableProperty]
        bool _isNew;
        [ObservableProperty]
        ObservableCollection<SearchItemM> _aQLTypeList;
        [ObservableProperty]
        string? _aQLType;
        public ProductDetailSegmentService(CyleVia.PortalApp.Services.Navigation.INavigationService navigationService, IServiceProvider serviceProvider, InspectionSegmentServiceConfig config)
            : base(navigationService, serviceProvider, config)
        {
            // The command can run only while PopupLoading is false, so a second tap while the edit
            // popup is open is refused. PopupEditProductAction calls ChangeCanExecute after each
            // change of PopupLoading.
            PopupEditProduct = new Command<string>(PopupEditProductAction, (o) =>
            {
                return !PopupLoading;
            });
            // Removed again in Dispose.
            this.PropertyChanged += ProductDetailSegmentService_PropertyChanged;
        }


        /// <summary>
        /// Runs on every add, remove or replace in ProductDetailList. For FI, SampleSize is first
        /// reset to the sum of the integer quantities; for example "100", "abc" and "50" give 150.
        /// UpdateAql then starts from that value and may overwrite it.
        /// </summary>
        private void ProductDetailList_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            if (Insp.ServiceTypeId == (int)EnumServiceType.FI)
            {
                SampleSize = ProductDetailList.Sum(c => ValidataionHelper.IsInt(c.Quantity) ? Convert.ToInt32(c.Quantity) : 0);
            }
            UpdateAql();
        }

        private async void ProductDetailSegmentService_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the two ids from AQLTypeList are mapped; any other value leaves
            // IsQualityLimitCustom as it is.
            if (e.PropertyName == nameof(AQLType))
            {
                if (AQLType == "Standard")
                {
                    IsQualityLimitCustom = false;
                    // The generated setter raises PropertyChanged only when the value changes.
                    // This explicit call makes the IsQualityLimitCustom branch run even if the
                    // value was already equal, so choosing Standard always reapplies the defaults.
                    OnPropertyChanged(nameof(IsQualityLimitCustom));
                }
                else if (AQLType == "Custom")
                {
                    IsQualityLimitCustom = true;
                    OnPropertyChanged(nameof(IsQualityLimitCustom));
                }
            }
            else if (e.PropertyName == nameof(IsQualityLimitCustom))
            {
                if (!IsQualityLimitCustom)
                {
                    // Switching to standard discards custom picks: level and AQLs go back to their
                    // defaults and UpdateAql reruns.
                    AqlStandard();
                }
                ShowAQLAllowing = IsQualityLimitCustom || Insp.ServiceTypeId != (int)EnumServiceType.PM;
            }
        }

        protected override async Task BeforeLoadDetails()
        {
            // These ids are the exact strings that the PropertyChanged handler compares against.
            AQLTypeList = new ObservableCollection<SearchItemM>()
            {
                new SearchItemM(){Id = "Standard",Value="Standard"},
                new SearchItemM(){Id = "Custom",Value="Custom"}
            };
            // Both lists are awaited before the defaults are applied, because
            // StandardInspectionLevel and StandardInspectionAQL look up ids in them. With empty
            // lists, the AQL picks become null.
            await InitInspectionLevelList();
            await InitInspectionAQList();
            StandardInspectionLevel();
            StandardInspectionAQL();
        }

        protected override async Task AfterLoadDetails()
        {
            await Task.Run(() =>
            {
                // Only toggles visibility for the service type. HasCustomAQL is turned on for PSI
                // and DPI and is never turned off here.
                if (Insp.ServiceTypeId == (int)EnumServiceType.FI || Insp.ServiceTypeId == (int)EnumServiceType.CLS)
                {
                    HasSampleSize = false;
                }
                else
                {
                    HasSampleSize = true;
                    if (Insp.ServiceTypeId == (int)EnumServiceType.PSI || Insp.ServiceTypeId == (int)EnumServiceType.DPI)
                    {
                        HasCustomAQL = true;
                    }
                }
            });
        }

        public override void Assembling(ref object obj)
        {
            // Base fields are filled first; the product and AQL fields below are then written onto
            // the same object.
            base.Assembling(ref obj);
            var proList = new List<CyleVia.PortalApp.Models.Inspections.SetBookingProductInput>();
            if (ProductDetailList != null && ProductDetailList.Count() > 0)
            {
                // Items created in this class carry Guid ids (see LoadDetails and
                // PopupEditProductAction), so they map to ItemId -1. A non-Guid id must parse as
                // an integer, or Convert.ToInt32 throws. Non-integer quantities or pieces become
                // 0.
                proList = ProductDetailList.Select(s => new CyleVia.PortalApp.Models.Inspections.SetBookingProductInput()
                {
                    ItemId = ValidataionHelper.IsGuid(s.Id) ? -1 : Convert.ToInt32(s.Id),
                    ItemName = s.ProductName ?? "",
                    ItemNo = s.Reference ?? "",
                    OrderNo = s.OrderNo ?? "",
                    OrderQty = ValidataionHelper.IsInt(s.Quantity) ? Convert.ToInt32(s.Quantity) : 0,
                    Units = s.Unit ?? "",
                    UnitOther = s.UnitOther ?? "",
                    PcsOfUnit = ValidataionHelper.IsInt(s.Pieces) ? Convert.ToInt32(s.Pieces) : 0,
                    OriginalItemID = s.Id
                }).ToList();
            }

            if (obj is CyleVia.PortalApp.Models.Inspections.SetBookingInput bookingInput)
            {
                // Encodes the AQL mode as a string: "1" for custom, "5" for standard FI, and "0"
                // for any other standard booking.
                bookingInput.AqlIsStandard = (IsQualityLimitCustom ? 1 : (Insp.ServiceTypeId == (int)EnumServiceType.FI ? 5 : 0)).ToString();

                // Each level and AQL field is sent empty when the picker is null or its id is not
                // an integer, as with the "--" placeholder whose id is empty.
                bookingInput.AqlLevel = InspectionLevel != null && ValidataionHelper.IsInt(InspectionLevel.Id) ? InspectionLevel.Id : "";
                bookingInput.AqlLevelVal = InspectionLevel != null && ValidataionHelper.IsInt(InspectionLevel.Id) ? InspectionLevel.OtherValue : "";
                bookingInput.AqlLevelText = InspectionLevel != null && ValidataionHelper.IsInt(InspectionLevel.Id) ? InspectionLevel.Value : "";
                bookingInput.AqlCr = AQLCritical != null && ValidataionHelper.IsInt(AQLCritical.Id) ? AQLCritical.Id : "";
                bookingInput.AqlCrText = AQLCritical != null && ValidataionHelper.IsInt(AQLCritical.Id) ? AQLCritical.Value : "";
                // The allowed counts are sent as double text; for example 3.0 becomes "3".
                bookingInput.AqlCrAllowed = AQLCriticalAllowingNum.ToString();
                bookingInput.AqlMa = AQLMajor != null && ValidataionHelper.IsInt(AQLMajor.Id) ? AQLMajor.Id : "";
                bookingInput.AqlMaText = AQLMajor != null && ValidataionHelper.IsInt(AQLMajor.Id) ? AQLMajor.Value : "";
                bookingInput.AqlMaAllowed = AQLMajorAllowingNum.ToString();
                bookingInput.AqlMi = AQLMinor != null && ValidataionHelper.IsInt(AQLMinor.Id) ? AQLMinor.Id : "";
                bookingInput.AqlMiText = AQLMinor != null && ValidataionHelper.IsInt(AQLMinor.Id) ? AQLMinor.Value : "";
                bookingInput.AqlMiAllowed = AQLMinorAllowingNum.ToString();
                bookingInput.AqlSampleSize = SampleSize.ToString();
                bookingInput.OrderItems = proList;
                bookingInput.ProductName = "";
                // The reference-sample type is always written as 4, whatever
                // SavingReferenceSampleTypeId was loaded.
                bookingInput.SavingReferenceSampleTypeId = 4;
            }
        }

        protected override async Task LoadDetails()
        {
            // The base load runs first, because everything below reads Insp.
            await base.LoadDetails();
            var productDetailList = new List<OrderProM>();
            // When a re-inspection is being created, the items are read from the referenced
            // inspection instead of this one.
            var resultProductList = await _inspService.GetInspOrderItemList(!IsCreatingReInspection?Id:(Insp.ReferenceInspectionId!).ToString());
            if (resultProductList.Ok && resultProductList != null && resultProductList.Data != null)
            {
                foreach (var s in resultProductList.Data)
                {
                    // Each loaded item gets a fresh Guid id, so ids change on every load and
                    // Assembling sends ItemId -1 for all of them.
                    var product = new OrderProM()
                    {
                        Id = Guid.NewGuid().ToString(),
                        ProductName = s.ItemName,
                        Reference = s.ItemNo,
                        OrderNo = s.OrderNo,
                        Quantity = s.Qty.ToString(),
                        Unit = s.Units,
                    };

                    // For sets, packs and bags, UnitOther carries the pieces per unit; for "other"
                    // it carries the unit name. Every other unit leaves both unset.
                    if (s.Units == "sets" || s.Units == "packs" || s.Units == "bags")
                    {
                        product.Pieces = s.UnitOther;
                        product.HasPieces = true;
                    }
                    else if (s.Units == "other")
                    {
                        product.UnitOther = s.UnitOther;
                        product.HasUnitOther = true;
                    }
                    productDetailList.Add(product);
                }
            }

            // Assigning a new collection raises a property change, not CollectionChanged. The
            // handler is attached afterwards, so the initial fill does not call UpdateAql.
            ProductDetailList = new ObservableCollection<OrderProM>(productDetailList);
            ProductDetailList.CollectionChanged += ProductDetailList_CollectionChanged;

            var columns = new List<DataColumn>();
            columns.Add(new DataColumn("Text", typeof(string)));
            var specialOtherComments = XmlHelper.GetDataTable("Root/SpecialOtherComments", columns);
            var productSpecialRequirementList = new List<TextListM>();
            int index = 1;
            // Blank or null texts are skipped, and the ids count only the kept rows; for example
            // the rows "A", "" and "B" get the ids 1 and 2.
            foreach (DataRow row in specialOtherComments.Rows)
            {
                if (row["Text"] != DBNull.Value && row["Text"] != null && row["Text"].ToString() != null && (row["Text"].ToString()?.Trim() != ""))
                {
                    productSpecialRequirementList.Add(new TextListM { Text = row["Text"].ToString(), Id = index.ToString() });
                    index++;
                }
            }
            ProductSpecialRequirementList = new ObservableCollection<TextListM>(productSpecialRequirementList);

            // Setting AQLType can run the handler, which in standard mode resets level and AQLs to
            // the defaults. This has to happen before the saved picks below are applied, or the
            // defaults would overwrite them.
            AQLType = (Insp.IsCustomAQL ?? 0) == 1 ? "Custom" : "Standard";

            // Set before the picks because every picker setter calls UpdateAql, which uses
            // SampleSize as its starting value.
            SampleSize = Insp.SampleSize;
            InspectionLevel = InspectionLevelList?.FirstOrDefault(s => s.Id == Insp.AQLLevelId.ToString());

            // Matches by id first and falls back to matching the display text; the same pattern
            // repeats for major and minor.
            AQLCritical = AQLCriticalList?.FirstOrDefault(s => s.Id == Insp.AQLCriticalId.ToString());
            if (AQLCritical == null && !string.IsNullOrEmpty(Insp.AQLCritical))
            {
                AQLCritical = AQLCriticalList?.FirstOrDefault(s => s.Value == Insp.AQLCritical.ToString());
            }
            AQLMajor = AQLMajorList?.FirstOrDefault(s => s.Id == Insp.AQLMajorId.ToString());
            if (AQLMajor == null && !string.IsNullOrEmpty(Insp.AQLMajor))
            {
                AQLMajor = AQLMajorList?.FirstOrDefault(s => s.Value == Insp.AQLMajor.ToString());
            }
            AQLMinor = AQLMinorList?.FirstOrDefault(s => s.Id == Insp.AQLMinorId.ToString());
            if (AQLMinor == null && !string.IsNullOrEmpty(Insp.AQLMinor))
            {
                AQLMinor = AQLMinorList?.FirstOrDefault(s => s.Value == Insp.AQLMinor.ToString());
            }

            // With level id 49, UpdateAql does not compute allowing numbers, so the saved accepted
            // counts are parsed instead; text that does not parse gives 0.
            if (Insp.AQLLevelId == 49)
            {
                double.TryParse(Insp.AQLCriticalAccepted, out double aQLCriticalAllowingNum);
                double.TryParse(Insp.AQLMajorAccepted, out double aQLMajorAllowingNum);
                double.TryParse(Insp.AQLMinorAccepted, out double aQLMinorAllowingNum);
                AQLCriticalAllowingNum = aQLCriticalAllowingNum;
                AQLMajorAllowingNum = aQLMajorAllowingNum;
                AQLMinorAllowingNum = aQLMinorAllowingNum;
            }


            // Final recompute with level, AQLs and products all in place.
            UpdateAql();

            // Reference-sample and order-item fields are skipped for FA, FAS and SA.
            if (Insp.ServiceTypeId != (int)EnumServiceType.FA && Insp.ServiceTypeId != (int)EnumServiceType.FAS && Insp.ServiceTypeId != (int)EnumServiceType.SA)
            {
                SavingReferenceSampleName = Insp.SavingReferenceSampleName;
                SampleCar = XmlHelper.GetNodeValue("Root/Forms/SampleCarrier");
                SampleCarTN = XmlHelper.GetNodeValue("Root/Forms/SampleCarrierTrackNo");
                var sampleReturn = XmlHelper.GetNodeValue("Root/Forms/SampleReturn");
                SampleReturnName = XmlHelper.GetNodeValue("Root/Forms/SampleReturnName");
                SampleReturnCar = XmlHelper.GetNodeValue("Root/Forms/SampleReturnCarrier");
                SampleReturnCarTN = XmlHelper.GetNodeValue("Root/Forms/SampleReturnCarrierTrackNo");


                // Type ids 1 or 3 show the reference sample, and 1, 2 or 3 show the return
                // section. For example, type 2 with return "Freight" shows the return and its
                // carrier but not the reference sample.
                if (Insp.SavingReferenceSampleTypeId == 1 || Insp.SavingReferenceSampleTypeId == 3)
                {
                    HasRefSample = true;
                }
                if (Insp.SavingReferenceSampleTypeId == 1 || Insp.SavingReferenceSampleTypeId == 2 || Insp.SavingReferenceSampleTypeId == 3)
                {
                    HasRefSampleReturn = true;
                    if (sampleReturn != null && sampleReturn.Equals("freight", StringComparison.OrdinalIgnoreCase))
                    {
                        HasRefSampleReturnCar = true;
                    }
                }

                HasOrderItemList = true;
            }
        }

        public override async Task CloseAllPopup()
        {
            // The edit popup is hidden before the base class closes its own popups;
            // editProductView may already be null.
            await navigationService.HidePopupAsync(editProductView);
            await base.CloseAllPopup();
        }

        public override void Validate(ref bool isValid)
        {
            // Always ends with isValid set to true.
            if (IsQualityLimitCustom)
            {
                var inspectionLevelId = InspectionLevel != null && ValidataionHelper.IsInt(InspectionLevel.Id) ? InspectionLevel.Id : "";
                if (inspectionLevelId == "49")
                {
                }
            }
            isValid = true;
        }

        [RelayCommand]
        async Task RemoveProduct(string id)
        {
            // Removal fires CollectionChanged, so UpdateAql reruns. A null id or no match removes
            // nothing.
            var res = await Shell.Current.DisplayAlert("", "Are you sure to delete this item?", "Yes", "No");
            if (res)
            {
                var detail = ProductDetailList.FirstOrDefault(s => s.Id != null && id != null && s.Id.Equals(id, StringComparison.OrdinalIgnoreCase));
                if (detail != null)
                {
                    ProductDetailList.Remove(detail);
                }
            }

        }

        [RelayCommand]
        async Task DownloadAttachAsync(string id)
        {
            // Only Guid ids get the prompt; any other id does nothing.
            if (ValidataionHelper.IsGuid(id))
            {
                var res = await Shell.Current.DisplayAlert("", "Are you sure to dowmload this item?", "Yes", "No");
                if (res)
                {
                    var attach = BookingProAttachList.FirstOrDefault(s => s.Id == id);
                    // The found attachment, or null when none matches, is passed to the overload
                    // that takes the attachment object.
                    await DownloadAttachAsync(attach);
                }

            }
        }

        public Command PopupEditProduct { get; set; }
        private async void PopupEditProductAction(object parameter)
        {
            // PopupLoading is set and the command refreshed before the view model is resolved, so
            // the button is disabled while the popup is being built.
            PopupLoading = true;
            PopupEditProduct.ChangeCanExecute();
            var vm = serviceProvider.GetRequiredService<EditProductViewModel>();
            // A string parameter edits the existing product with that id. Otherwise a new product
            // with a fresh Guid and unit "pieces" is offered. GetData is a delegate, so the lookup
            // runs when the view model calls it and returns null for an unknown id.
            if (parameter is string id)
            {
                vm.GetData = () =>
                {
                    return ProductDetailList.FirstOrDefault(c => c.Id == id);
                };
            }
            else
            {
                vm.GetData = () =>
                {
                    return new OrderProM()
                    {
                        Id = Guid.NewGuid().ToString(),
                        Unit = "pieces"
                    };
                };
            }
            this.editProductView = new EditProductView(vm);
            //编辑完成后的处理
            (this.editProductView.BindingContext as EditProductViewModel)!.OnFinishedEdit += EditProductViewModel_OnFinishedChooise;
            // The continuation runs after the popup task completes, and possibly off the UI
            // thread. It unhooks the handler and clears the field, then returns to the main thread
            // to re-enable the command.
            await navigationService.ShowPopupAsync(editProductView).ContinueWith(async (e) =>
            {
                if (editProductView != null)
                {
                    (this.editProductView.BindingContext as EditProductViewModel)!.OnFinishedEdit -= EditProductViewModel_OnFinishedChooise;
                    editProductView = null;
                }
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    PopupLoading = false;
                    PopupEditProduct.ChangeCanExecute();
                });
            });
        }

        /// <summary>
        /// Matches the edited product by Id. With no match, IndexOf gets null and returns -1, so
        /// the product is inserted at the top; otherwise it replaces the old entry in place. Both
        /// paths fire CollectionChanged and so UpdateAql.
        /// </summary>
        private async void EditProductViewModel_OnFinishedChooise(object? sender, OrderProM args)
        {
            int index = ProductDetailList.IndexOf(ProductDetailList.FirstOrDefault(c => c.Id == args.Id));
            if (index == -1)
            {
                ProductDetailList.Insert(0, args);
            }
            else
            {
                ProductDetailList[index] = args;
            }

            (sender as EditProductViewModel)!.OnFinishedEdit -= EditProductViewModel_OnFinishedChooise;

            // Hiding the popup lets the ShowPopupAsync continuation run and reset PopupLoading.
            await navigationService.HidePopupAsync(editProductView);

        }

        /// <summary>
        /// Recomputes the sample size and allowed-defect counts in one of three ways. Per-item
        /// levels look up each product separately and sum the results. Level id 49 lets the user
        /// type the values. Any other level does one lookup on the total quantity.
        /// </summary>
        private void UpdateAql()
        {
            try
            {
                int levelId = -1;
                string level = "";
                // Convert.ToInt32 rounds the double to the nearest integer, with halves going to
                // the even number; for example 12.5 gives 12.
                int sampleSize = Convert.ToInt32(SampleSize);
                string aQLCritical = "";
                string aQLMajor = "";
                string aQLMinor = "";
                // The placeholder's empty id leaves levelId at -1 and level at "".
                if (InspectionLevel != null && ValidataionHelper.IsInt(InspectionLevel.Id))
                {
                    levelId = Convert.ToInt32(InspectionLevel.Id);
                    level = InspectionLevel.Value;
                }
                // The "--" placeholder has an empty Id, so that severity is passed to
                // AQLHelper.Calculate as "".
                if (AQLCritical != null && !string.IsNullOrWhiteSpace(AQLCritical.Id))
                {
                    aQLCritical = AQLCritical.Value;
                }
                if (AQLMajor != null && !string.IsNullOrWhiteSpace(AQLMajor.Id))
                {
                    aQLMajor = AQLMajor.Value;
                }
                if (AQLMinor != null && !string.IsNullOrWhiteSpace(AQLMinor.Id))
                {
                    aQLMinor = AQLMinor.Value;
                }
                // All three flags are reset on each run; only the level 49 branch turns editing
                // back on.
                CanEditSampleSize = false;
                CanEditAQLAllowingNum = false;
                ShowAQLAllowingText = true;
                if (InspectionHelper.IsAQLLevelPerItem(levelId))
                {
                    int totalSampleSize = 0, criticalAllowing = 0, majorAllowing = 0, minorAllowing = 0;
                    var aQLAllowingNumText = "";
                    // Strips the wording from the level text; for example "Level II per item"
                    // becomes "II".
                    var aql_lev = level.Replace("Level", "").Replace("per", "").Replace("item", "").Replace(" ", "");
                    foreach (var item in ProductDetailList)
                    {
                        // Products whose quantity is not an integer add nothing to the sample or
                        // to the unit text.
                        if (ValidataionHelper.IsInt(item.Quantity))
                        {
                            int lookupSampleSize = sampleSize, allowing = 0, maxSampleSize = 0;
                            // Each call overwrites lookupSampleSize and allowing through ref, so each
                            // result must be read before the next call.
                            AQLHelper.Calculate(Convert.ToInt32(item.Quantity), aql_lev, aQLCritical, ref lookupSampleSize, ref allowing);
                            criticalAllowing += allowing;
                            // Each product contributes the largest of its three lookup sizes;
                            // lookups of 13, 20 and 20 add 20 to totalSampleSize.
                            maxSampleSize = Math.Max(lookupSampleSize, maxSampleSize);

                            AQLHelper.Calculate(Convert.ToInt32(item.Quantity), aql_lev, aQLMajor, ref lookupSampleSize, ref allowing);
                            majorAllowing += allowing;
                            maxSampleSize = Math.Max(lookupSampleSize, maxSampleSize);

                            AQLHelper.Calculate(Convert.ToInt32(item.Quantity), aql_lev, aQLMinor, ref lookupSampleSize, ref allowing);
                            minorAllowing += allowing;
                            maxSampleSize = Math.Max(lookupSampleSize, maxSampleSize);
                            totalSampleSize += maxSampleSize;
                            // Each unit is appended once; for example the units pieces, sets,
                            // pieces give "/pieces/sets", which is trimmed to "pieces/sets".
                            if (!aQLAllowingNumText.Contains(item.Unit ?? ""))
                            {
                                aQLAllowingNumText = aQLAllowingNumText + "/" + item.Unit;
                            }
                        }
                    }
                    aQLAllowingNumText = aQLAllowingNumText.Trim('/');
                    // Produces text such as "1 out of 32 pieces/sets".
                    AQLCriticalAllowing = criticalAllowing + " out of " + totalSampleSize + " " + aQLAllowingNumText;
                    AQLMajorAllowing = majorAllowing + " out of " + totalSampleSize + " " + aQLAllowingNumText;
                    AQLMinorAllowing = minorAllowing + " out of " + totalSampleSize + " " + aQLAllowingNumText;
                    // The summed sample replaces the previous SampleSize, which the next run then
                    // uses as its starting lookup value.
                    SampleSize = totalSampleSize;
                    AQLCriticalAllowingNum = criticalAllowing;
                    AQLMajorAllowingNum = majorAllowing;
                    AQLMinorAllowingNum = minorAllowing;
                    AQLAllowingNumText = " " + aQLAllowingNumText;
                }
                else if (levelId != 49)
                {
                    int lookupSampleSize = sampleSize, allowing = 0, maxSampleSize = 0;
                    int total = 0;
                    int criticalAllowing = 0, majorAllowing = 0, minorAllowing = 0;
                    string unitText = "";
                    foreach (var item in ProductDetailList)
                    {
                        if (ValidataionHelper.IsInt(item.Quantity))
                        {
                            // Quantities are summed first; for example 100 and 200 give one lookup
                            // on 300.
                            total = total + Convert.ToInt32(item.Quantity);
                            if (!unitText.Contains(item.Unit))
                            {
                                unitText = unitText + "/" + item.Unit;
                            }
                        }
                    }
                    unitText = unitText.Trim('/');

                    var aql_lev = level.Replace("Level", "").Replace("per", "").Replace("item", "").Replace(" ", "");
                    // The same lookupSampleSize is passed to all three lookups, so each call starts
                    // from the previous call's result, not from SampleSize.
                    AQLHelper.Calculate(total, aql_lev, aQLCritical, ref lookupSampleSize, ref criticalAllowing);
                    maxSampleSize = Math.Max(lookupSampleSize, maxSampleSize);

                    AQLHelper.Calculate(total, aql_lev, aQLMajor, ref lookupSampleSize, ref majorAllowing);
                    maxSampleSize = Math.Max(lookupSampleSize, maxSampleSize);

                    AQLHelper.Calculate(total, aql_lev, aQLMinor, ref lookupSampleSize, ref minorAllowing);
                    maxSampleSize = Math.Max(lookupSampleSize, maxSampleSize);
                    // All three texts use the largest of the three lookup sizes.
                    AQLCriticalAllowing = criticalAllowing + " out of " + maxSampleSize + " " + unitText;
                    AQLMajorAllowing = majorAllowing + " out of " + maxSampleSize + " " + unitText;
                    AQLMinorAllowing = minorAllowing + " out of " + maxSampleSize + " " + unitText;
                    SampleSize = maxSampleSize;
                    AQLCriticalAllowingNum = criticalAllowing;
                    AQLMajorAllowingNum = majorAllowing;
                    AQLMinorAllowingNum = minorAllowing;
                    AQLAllowingNumText = " " + unitText;
                }
                else
                {
                    // Level 49: sample size and allowing numbers become editable and keep their
                    // current values; only the unit text is rebuilt.
                    CanEditSampleSize = true;
                    CanEditAQLAllowingNum = true;
                    ShowAQLAllowingText = false;
                    string unitText = "";
                    foreach (var item in ProductDetailList)
                    {
                        if (ValidataionHelper.IsInt(item.Quantity))
                        {
                            if (!unitText.Contains(item.Unit))
                            {
                                unitText = unitText + "/" + item.Unit;
                            }
                        }
                    }
                    unitText = unitText.Trim('/');
                    AQLAllowingNumText = " " + unitText;
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported through TextHelper and swallowed. Properties set
                // before the throw keep their new values.
                TextHelper.SendSentryException(ex, "");
            }

        }

        /// <summary>
        /// Each setter below already calls UpdateAql. The last call repeats the calculation once
        /// all three defaults are in place.
        /// </summary>
        public void AqlStandard()
        {
            StandardInspectionLevel();
            StandardInspectionAQL();

            UpdateAql();
        }

        /// <summary>
        /// Each list starts with a "--" placeholder whose id is empty. Rows are then sorted into
        /// the three lists by DictTypeID, and other types are dropped. A failed call leaves only
        /// the placeholders.
        /// </summary>
        private async Task InitInspectionAQList()
        {
            var aQLCriticalList = new List<PickerM>();
            var aQLMajorList = new List<PickerM>();
            var aQLMinorList = new List<PickerM>();
            aQLCriticalList.Add(new PickerM() { Id = "", Value = "--" });
            aQLMajorList.Add(new PickerM() { Id = "", Value = "--" });
            aQLMinorList.Add(new PickerM() { Id = "", Value = "--" });
            // One call feeds all three lists.
            var result = await _isysService.GetInspAqlList();
            if (result != null && result.Ok && result.Data != null)
            {
                foreach (var item in result.Data)
                {
                    if (item.DictTypeID == (int)EnumDictTypeID.AQLCriticalID)
                    {
                        aQLCriticalList.Add(new PickerM() { Id = item.DictID.ToString(), Value = item.DictName });
                    }
                    else if (item.DictTypeID == (int)EnumDictTypeID.AQLMajorID)
                    {
                        aQLMajorList.Add(new PickerM() { Id = item.DictID.ToString(), Value = item.DictName });
                    }
                    else if (item.DictTypeID == (int)EnumDictTypeID.AQLMinorID)
                    {
                        aQLMinorList.Add(new PickerM() { Id = item.DictID.ToString(), Value = item.DictName });
                    }
                }
            }
            AQLCriticalList = new ObservableCollection<PickerM>(aQLCriticalList);
            AQLMajorList = new ObservableCollection<PickerM>(aQLMajorList);
            AQLMinorList = new ObservableCollection<PickerM>(aQLMinorList);
        }

        private async Task InitInspectionLevelList()
        {
            var inspectionLevelList = new List<PickerM>();
            inspectionLevelList.Add(new PickerM() { Id = "", Value = "--" });
            var result = await _isysService.GetInspLevelList();
            if (result != null && result.Ok && result.Data != null)
            {
                foreach (var item in result.Data)
                {
                    // OtherValue keeps the English value that Assembling sends as AqlLevelVal.
                    inspectionLevelList.Add(new PickerM() { Id = item.DictID.ToString(), Value = item.DictName_En, OtherValue = item.DictValue_En });
                }
            }
            InspectionLevelList = new ObservableCollection<PickerM>(inspectionLevelList);
        }

        private void StandardInspectionLevel()
        {
            // PSI and DPI take id "43" only when it exists and otherwise keep the current level.
            // PM sets id "1484", or null when it is absent. Other service types keep the current
            // level.
            if (Insp.ServiceTypeId == (int)EnumServiceType.PSI || Insp.ServiceTypeId == (int)EnumServiceType.DPI)
            {
                var level = InspectionLevelList?.FirstOrDefault(s => s.Id == "43");
                if (level != null)
                {
                    InspectionLevel = level;
                }
            }
            else if (Insp.ServiceTypeId == (int)EnumServiceType.PM)
            {
                InspectionLevel = InspectionLevelList?.FirstOrDefault(s => s.Id == "1484");
            }
        }

        private void StandardInspectionAQL()
        {

            // All three are always overwritten, and become null when the id is not in the list.
            AQLCritical = AQLCriticalList?.FirstOrDefault(s => s.Id == "51");
            AQLMajor = AQLMajorList?.FirstOrDefault(s => s.Id == "87");
            AQLMinor = AQLMinorList?.FirstOrDefault(s => s.Id == "100");
        }

        public override void Dispose()
        {
            base.Dispose();
            // Detaches the handlers added in the constructor and LoadDetails.
            PropertyChanged -= ProductDetailSegmentService_PropertyChanged;
            if (ProductDetailList != null)
            {
                ProductDetailList.CollectionChanged -= ProductDetailList_CollectionChanged;

            }
        }

        /// <summary>
        /// The backing fields start as new PickerM instances rather than null; the checks on Id
        /// decide whether they count as chosen.
        /// </summary>
        private PickerM? _inspectionLevel = new PickerM();
        private PickerM? _aQLCritical = new PickerM();
        private PickerM? _aQLMajor = new PickerM();
        private PickerM? _aQLMinor = new PickerM();

        /// <summary>
        /// These properties are written by hand so that each set reruns UpdateAql before notifying.
        /// Bindings therefore see the recomputed values, and the notification fires even when the
        /// value is unchanged.
        /// </summary>
        public PickerM? InspectionLevel
        {
            get => _inspectionLevel; set
            {
                _inspectionLevel = value;
                UpdateAql();
                OnPropertyChanged(nameof(InspectionLevel));
            }
        }
        public PickerM? AQLCritical
        {
            get => _aQLCritical; set
            {
                _aQLCritical = value;
                UpdateAql();
                OnPropertyChanged(nameof(AQLCritical));
            }
        }

        public PickerM? AQLMajor
        {
            get => _aQLMajor; set
            {
                _aQLMajor = value;
                UpdateAql();
                OnPropertyChanged(nameof(AQLMajor));
            }
        }
        public PickerM? AQLMinor
        {
            get => _aQLMinor; set
            {
                _aQLMinor = value;
                UpdateAql();
                OnPropertyChanged(nameof(AQLMinor));
            }
        }
    }
}
