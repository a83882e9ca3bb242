/*
 * Manages the optional part of an inspection booking: what to do when the minimum quantity is not
 * met, and a list of addresses that get copies of emails. LoadDetails fills texts, flags and
 * SendCopyToList from the loaded inspection and XML form data, and AfterLoadDetails then turns on
 * the quantity requirement for non-audit PSI bookings. Assembling writes the user's choices into a
 * SetBookingInput. New recipients are added through a popup, which is a selection list for
 * authenticated users and a free-text editor otherwise. An event handler appends the chosen value,
 * and the popup's close continuation unsubscribes it and re-enables the command.
 */
using CommunityToolkit.Maui.Views;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.DependencyInjection;
using System.Collections.ObjectModel;
using System.Data;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Inspections;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Popup;
using System.Linq;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Dispatching;
namespace CyleVia.PortalApp.Core.Services
{
    public partial class OptionalSegmentService : InspectionSegmentService, IPopupContainerViewModelBase
    {
        private readonly INavigationService navigationService;
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Set only while the selection popup is shown; the close continuation sets it back to
        /// null, and CloseAllPopup hides it.
        /// </summary>
        private Popup selSendCopyView;
        private Popup editContactView;
        /// <summary>
        /// True from the start of PopupSelSendCopyAction until a popup's close continuation resets
        /// it, which keeps the add command disabled in between.
        /// </summary>
        private bool _popupLoading = false;

        /// <summary>
        /// The ObservableProperty fields below generate the bindable properties (HasWhenQuantity
        /// and the rest) that this class reads and sets.
        /// </summary>
        [ObservableProperty]
        private bool _hasWhenQuantity = false;
        [ObservableProperty]
        private string _whenQuantitynotMetRequirementText;
        [ObservableProperty]
        private string _changeInspCertificateText;
        [ObservableProperty]
        private bool _hasInspectionCertificate = false;
        [ObservableProperty]
        private bool _hasPurchaseProduct = false;
        [ObservableProperty]
        private bool _hasQuantityRequirement=false;
        /// <summary>
        /// Chooses between "change-to-dpi" (true) and "aborted" (false) when Assembling writes
        /// NotMetMinQty.
        /// </summary>
        [ObservableProperty]
        private bool _isChangePreShipment = true;
        [ObservableProperty]
        private ObservableCollection<SendCopyToM> _sendCopyToList;
        [ObservableProperty]
        public bool _needUpdateSelSendCopyList = false;

        /// <summary>
        /// The Ids "rep" and "all" are the RepType values sent in Assembling. LoadDetails matches
        /// XML Type values against them ignoring case, and the first entry ("rep") is the fallback.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<PickerM> _sendEmailTypeList = new ObservableCollection<PickerM>()
        {
            new PickerM(){
                Id = "rep",
                Value="Send Report Only",
            },
            new PickerM(){
                Id="all",
                Value="Put in copy of all order related emails",
            }
        };

        /// <summary>
        /// The setter raises PropertyChanged but does not refresh the command, so callers follow it
        /// with PopupSelSendCopy.ChangeCanExecute().
        /// </summary>
        public bool PopupLoading
        {
            get
            {
                return _popupLoading;
            }
            set
            {
                _popupLoading = value;
                OnPropertyChanged(nameof(PopupLoading));
            }
        }

        public Command PopupSelSendCopy { get; set; }

        public OptionalSegmentService(
            INavigationService navigationService,
            IServiceProvider serviceProvider,
            InspectionSegmentServiceConfig config)
            : base(config)
        {
            this.navigationService = navigationService;
            this.serviceProvider = serviceProvider;
            // CanExecute reads PopupLoading, so the command is disabled while a popup flow is
            // running.
            PopupSelSendCopy = new Command(PopupSelSendCopyAction, (x)
                       => { return !PopupLoading; });
        }

        /// <summary>
        /// Only sets HasQuantityRequirement to true, for a non-audit PSI inspection, and never
        /// clears it.
        /// </summary>
        protected override async Task AfterLoadDetails()
        {
            await Task.Run(() =>
            {
                if(!IsAudit && Insp.ServiceTypeId == (int)EnumServiceType.PSI)
                {
                    HasQuantityRequirement = true;
                }
            });
        }
        /// <summary>
        /// Only a SetBookingInput is filled in. Any other object passed in is left unchanged,
        /// though the recipient list is still built.
        /// </summary>
        public override void Assembling(ref object obj)
        {
            var sendCopyToList = new List<SetBookingSendCopyToInput>();
            // A null or empty SendCopyToList gives an empty list, never null.
            if (SendCopyToList != null && SendCopyToList.Count() > 0)
            {
                sendCopyToList = SendCopyToList
                    .Select(s => new SetBookingSendCopyToInput()
                    {
                        Email = s.SendEmail ?? "",
                        RepType = s.SendEmailTypeItem != null && !string.IsNullOrWhiteSpace(s.SendEmailTypeItem.Id) ? s.SendEmailTypeItem.Id : "",
                    }).ToList();
            }

            if (obj is SetBookingInput bookingInput)
            {
                // For example, HasQuantityRequirement true with IsChangePreShipment false gives
                // "aborted", and HasQuantityRequirement false gives "" whatever the option.
                bookingInput.NotMetMinQty = HasQuantityRequirement ? (IsChangePreShipment ? "change-to-dpi" : "aborted") : "";
                bookingInput.SendCopyTo = sendCopyToList;
            }
        }

        /// <summary>
        /// The body runs on a thread-pool thread through Task.Run, so all the bindable properties
        /// below are assigned off the UI thread.
        /// </summary>
        protected override async Task LoadDetails()
        {
            await Task.Run(() =>
            {
                if (Insp.ServiceTypeId == (int)EnumServiceType.SP)
                {
                    ChangeInspCertificateText = "Keep the sample picking on the ready goods.";
                }
                else
                {
                    ChangeInspCertificateText = "Change Pre-Shipment Inspection to During Production Inspection.";
                }
                // A null NotMetMinQty counts as empty. Any value other than the two handled ones
                // leaves the text unset and IsChangePreShipment at its default of true.
                if ((Insp.NotMetMinQty ?? "").Equals("change-to-dpi", StringComparison.OrdinalIgnoreCase))
                {
                    WhenQuantitynotMetRequirementText = "Change Pre-Shipment Inspection to During Production Inspection.";
                    IsChangePreShipment = true;
                }
                else if ((Insp.NotMetMinQty ?? "").Equals("aborted", StringComparison.OrdinalIgnoreCase))
                {
                    WhenQuantitynotMetRequirementText = "Aborted Inspection(150 USD/Man-day will be charged; the balance inspection fee will turn to credit amount in your account.";
                    IsChangePreShipment = false;
                }
                if (Insp.ServiceTypeId == (int)EnumServiceType.PSI)
                {
                    HasWhenQuantity = true;
                }
                // The certificate option appears only when the XML node holds exactly "1".
                if (XmlHelper.GetNodeValue("Root/Forms/SendReportToSupplier") == "1")
                {
                    HasInspectionCertificate = true;
                }

                // These columns give the schema that GetDataTable fills from the "Root/SendCopyTo"
                // rows.
                IList<DataColumn> sendCopyToColumns = new List<DataColumn>();
                sendCopyToColumns.Add(new DataColumn("Email", typeof(string)));
                sendCopyToColumns.Add(new DataColumn("Type", typeof(string)));

                DataTable sendCopyTos = XmlHelper.GetDataTable("Root/SendCopyTo", sendCopyToColumns);

                List<SendCopyToM> sendCopyToMs = new List<SendCopyToM>();
                foreach (DataRow row in sendCopyTos.Rows)
                {
                    // A missing Type becomes "", which matches no Id, so the row falls back to the
                    // first type, "rep".
                    string sendType = row["Type"] == DBNull.Value || row["Type"] == null || row["Type"].ToString() == null ? "" : row["Type"].ToString();
                    var sendEmailTypeItem = SendEmailTypeList.FirstOrDefault(s => s.Id.Equals(sendType,StringComparison.OrdinalIgnoreCase));
                    if (sendEmailTypeItem == null)
                    {
                        sendEmailTypeItem = SendEmailTypeList.FirstOrDefault();
                    }
                    sendCopyToMs.Add(new SendCopyToM()
                    {
                        SendEmail = row["Email"] == DBNull.Value || row["Email"] == null || row["Email"].ToString() == null ? "" : row["Email"].ToString(),
                        SendEmailTypeItem = sendEmailTypeItem

                    });
                }
                // Rows loaded here get no Id, so the Id numbering in
                // SelSendCopyViewModel_OnFinishedChooise skips them.
                SendCopyToList = new ObservableCollection<SendCopyToM>(sendCopyToMs);

            });
        }
        /// <summary>
        /// Asks for confirmation first. A null item returns at once, and a non-null item that is
        /// not a SendCopyToM is ignored after the prompt.
        /// </summary>
        [RelayCommand]
        public async Task RemoveSendEmail(object item)
        {
            if (item == null)
            {
                return;
            }
            if (!await Shell.Current.DisplayAlert("", "Are you sure to delete this item?", "Yes", "No"))
            {
                return;
            }
            if (item is SendCopyToM sendCopyTo)
            {
                SendCopyToList.Remove(sendCopyTo);
            }
        }


        /// <summary>
        /// Each field is non-null only while its popup is open, so at most the open popup is really
        /// hidden here.
        /// </summary>
        public async Task CloseAllPopup()
        {
            await navigationService.HidePopupAsync(selSendCopyView);
            await navigationService.HidePopupAsync(editContactView);
        }

        /// <summary>
        /// The command sets PopupLoading and refreshes CanExecute before picking a popup. It uses
        /// the selection popup when the setting service reports an authenticated user and the
        /// free-text popup otherwise.
        /// </summary>
        private async void PopupSelSendCopyAction(object obj)
        {
            PopupLoading = true;
            PopupSelSendCopy.ChangeCanExecute();
            var settingService = serviceProvider.GetService(typeof(ISettingService)) as ISettingService;
            if (settingService != null)
            {
                if (settingService.IsAuthenticated)
                {
                    await _PopupSelSendCopy();
                }
                else
                {
                    await _PopupAddSendCopy();
                }
            }

        }

        private async Task _PopupSelSendCopy()
        {
            var selSendCopyViewModel = serviceProvider.GetRequiredService<SelSendCopyViewModel>();
            selSendCopyView = new SelSendCopyView(selSendCopyViewModel);
            (selSendCopyView.BindingContext as SelSendCopyViewModel).OnFinishedChooise += SelSendCopyViewModel_OnFinishedChooise;

            // The continuation runs after the popup closes, whether through the handler or
            // otherwise. It may run off the UI thread, so the PopupLoading reset and CanExecute
            // refresh go through BeginInvokeOnMainThread.
            await navigationService.ShowPopupAsync(selSendCopyView)
                .ContinueWith(async (e) =>
                {
                    // The handler may already have unsubscribed. Removing a handler that is no
                    // longer attached is a no-op for C# events, so unsubscribing again is
                    // harmless.
                    if (selSendCopyView != null)
                    {
                        (selSendCopyView.BindingContext as SelSendCopyViewModel).OnFinishedChooise -= SelSendCopyViewModel_OnFinishedChooise;
                        selSendCopyView = null;
                    }

                    Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                    {
                        PopupLoading = false;
                        PopupSelSendCopy.ChangeCanExecute();
                    });
                });
        }

        /// <summary>
        /// A null choice does nothing and leaves the popup open. Otherwise the new Id is the
        /// largest integer Id plus one: Ids "1", "3" and "x" give "4", and a list with no integer
        /// Ids gives "1". The entry gets type "rep", and then the popup is hidden.
        /// </summary>
        private async void SelSendCopyViewModel_OnFinishedChooise(object sender, PickerM args)
        {
            if (args != null)
            {
                var max = SendCopyToList.Where(s => ValidataionHelper.IsInt(s.Id)).OrderByDescending(x => int.Parse(x.Id)).FirstOrDefault();
                string newId = "1";
                if (max != null)
                {
                    newId = (int.Parse(max.Id) + 1).ToString();
                }
                SendCopyToList.Add(new SendCopyToM()
                {
                    Id = newId,
                    SendEmail = args.Value,
                    SendEmailTypeItem = SendEmailTypeList.FirstOrDefault(s => s.Id == "rep")
                });
                (sender as SelSendCopyViewModel).OnFinishedChooise -= SelSendCopyViewModel_OnFinishedChooise;
                await navigationService.HidePopupAsync(selSendCopyView);
            }
        }


        /// <summary>
        /// Used for unauthenticated users. GetData gives the editor an empty, titled entry to fill
        /// in.
        /// </summary>
        private async Task _PopupAddSendCopy()
        {
            var editContactViewModel = serviceProvider.GetRequiredService<EditContactViewModel>();
            editContactViewModel.GetData = () =>
            {
                return new TextM()
                {
                    Content = "",
                    Title = "Send Copy To",
                    Id=string.Empty,
                };
            };
            editContactView = new EditContactView(editContactViewModel);
            (editContactView.BindingContext as EditContactViewModel).OnFinishedEdit += EditContactViewModel_OnFinishedChooise;

            await navigationService.ShowPopupAsync(editContactView)
                .ContinueWith(async (e) =>
                {
                    if (editContactView != null)
                    {
                        (editContactView.BindingContext as EditContactViewModel).OnFinishedEdit -= EditContactViewModel_OnFinishedChooise;
                        editContactView = null;
                    }

                    Microsoft.Maui.ApplicationModel.MainThread.BeginInvokeOnMainThread(() =>
                    {
                        PopupLoading = false;
                        PopupSelSendCopy.ChangeCanExecute();
                    });
                });
        }

        /// <summary>
        /// Empty content is ignored and the editor stays open. Otherwise the address is added with
        /// the first type ("rep") and no Id, and the editor is hidden.
        /// </summary>
        private async void EditContactViewModel_OnFinishedChooise(object sender, TextM args)
        {
            if (string.IsNullOrEmpty(args.Content))
            {
                return;
            }
            SendCopyToList.Add(new SendCopyToM()
            {
                SendEmail = args.Content,
                SendEmailTypeItem = SendEmailTypeList.FirstOrDefault(),
            });
            (sender as EditContactViewModel).OnFinishedEdit -= EditContactViewModel_OnFinishedChooise;
            await navigationService.HidePopupAsync(editContactView);
        }
    }
}
