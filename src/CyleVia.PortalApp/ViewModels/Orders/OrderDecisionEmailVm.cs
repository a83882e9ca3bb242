/*
 * Backs the page where a user confirms an approve or reject decision on an inspection order and
 * can save it, preview the email, or send it. The navigation query supplies id, decType and
 * rejectToApprove, and InitializeAsync checks them before loading the suggested To addresses,
 * recipient names, candidate contacts, the current user's name and whether a share-report option
 * applies. To, Cc and Bcc lists are edited through one contact-picker popup, and the message
 * through an editor popup; both report back through events that the finish handlers detach. All
 * three submit commands build the same SetInspDecisionInput from shared state, including a send id
 * and verify code created once per instance, and differ only in the SendEmail and IsPreview flags
 * and in whether validation runs first.
 */
namespace CyleVia.PortalApp.ViewModels.Orders
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Threading.Tasks;
    using CommunityToolkit.Mvvm.ComponentModel;
    using CommunityToolkit.Mvvm.Input;
    using CommunityToolkit.Mvvm.Messaging;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Maui.ApplicationModel;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Graphics;
    using VControl.Controls.Validations;
    using CyleVia.PortalApp.Helpers;
    using CyleVia.PortalApp.Models.Inspections;
    using CyleVia.PortalApp.Services.AppEnvironment;
    using CyleVia.PortalApp.Services.Identity;
    using CyleVia.PortalApp.Services.Inspections;
    using CyleVia.PortalApp.Services.Navigation;
    using CyleVia.PortalApp.Services.User;
    using CyleVia.PortalApp.ViewModels.Models;
    using CyleVia.PortalApp.ViewModels.Popup;
    using CyleVia.PortalApp.Views.Popup;

    /// <summary>
    /// Decision Email page.
    /// </summary>
    [QueryProperty(nameof(Id), "id")]
    [QueryProperty(nameof(DecisionType), "decType")]
    [QueryProperty(nameof(RejectToApprove), "rejectToApprove")]
    public partial class OrderDecisionEmailVm : ViewModelBase, IPopupContainerViewModelBase, IDisposable
    {
        private readonly INavigationService navigationService;
        private readonly IInspectionService _inspService;
        private readonly IUserService _userService;
        private readonly IServiceProvider serviceProvider;
        /// <summary>
        /// Holds whichever contact picker is open, for To, Cc or Bcc; one field serves all three,
        /// is set when a picker opens and is cleared when its popup task ends.
        /// </summary>
        private CommunityToolkit.Maui.Views.Popup selDecisionContactView;
        /// <summary>
        /// Holds the open message editor popup; it is set by EditDecisionMessageAsync and cleared
        /// in that method's continuation.
        /// </summary>
        private CommunityToolkit.Maui.Views.Popup editDecisionMessageView;
        /// <summary>
        /// Result popup created anew after each successful send.
        /// </summary>
        private CommunityToolkit.Maui.Views.Popup resultView;

        /// <summary>
        /// Written only by Validate; preview and send stop when it is false.
        /// </summary>
        [ObservableProperty]
        private bool _isValid;

        /// <summary>
        /// Filled from the "id" query parameter; InitializeAsync loads nothing unless it parses as
        /// a GUID.
        /// </summary>
        [ObservableProperty]
        private string _id;

        /// <summary>
        /// Filled from "decType"; compared case-insensitively with "Approved" and "Rejected" and
        /// sent unchanged as Act.
        /// </summary>
        [ObservableProperty]
        private string _decisionType;

        /// <summary>
        /// Filled from "rejectToApprove"; only the exact value "1" together with a rejected
        /// decision triggers the shipping warning.
        /// </summary>
        [ObservableProperty]
        private string _rejectToApprove;

        [ObservableProperty]
        private string decisionTypeText;

        [ObservableProperty]
        private Color titleColor;

        /// <summary>
        /// Created once per view model instance, so repeated previews and the final save or send
        /// all carry the same id.
        /// </summary>
        private string newSendId = Guid.NewGuid().ToString();

        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens; like the send id it stays fixed for
        /// the life of this instance.
        /// </summary>
        private string newVerifyCode = Guid.NewGuid().ToString("N");

        /// <summary>
        /// Row Ids are counters kept as strings; AddRecipientNameAsync continues from the last one,
        /// and the Text values are joined with ';' into Name.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<TextListM> recipientNameList = new ObservableCollection<TextListM>();

        /// <summary>
        /// Each item's Value is the address that is joined with ';' into To; this is the only list
        /// that must be non-empty.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<PickerM> toEmailList = new ObservableCollection<PickerM>();

        /// <summary>
        /// Bound error text, set or cleared only by ValidateToEmail.
        /// </summary>
        [ObservableProperty]
        private string toEmailError;

        [ObservableProperty]
        private ObservableCollection<PickerM> ccEmailList = new ObservableCollection<PickerM>();

        [ObservableProperty]
        private ObservableCollection<PickerM> bccEmailList = new ObservableCollection<PickerM>();

        /// <summary>
        /// Candidate contacts offered by every picker, built from ContactMailDict; Value is the
        /// extracted address and Title is the full display text.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<PickerM> selEmailList = new ObservableCollection<PickerM>();

        /// <summary>
        /// Set true only for a rejected decision, which shows the re-inspection option.
        /// </summary>
        [ObservableProperty]
        private bool hasCheckReInsp;

        /// <summary>
        /// When false, the submit commands send ReInspReq and ReInspPaidBy as empty strings,
        /// whatever those fields hold.
        /// </summary>
        [ObservableProperty]
        private bool isReInsp;

        [ObservableProperty]
        private string reInspReq;

        [ObservableProperty]
        private ObservableCollection<PickerM> reInspPaidByList = new ObservableCollection<PickerM>();

        /// <summary>
        /// Starts as an empty item, so its Value is blank and ReInspPaidBy is sent empty until a
        /// payer is picked.
        /// </summary>
        [ObservableProperty]
        private PickerM reInspPaidByItem = new PickerM();

        /// <summary>
        /// True while a popup is open; the three picker commands read it in their CanExecute
        /// predicates.
        /// </summary>
        [ObservableProperty]
        private bool popupLoading;

        [ObservableProperty]
        private string message;

        /// <summary>
        /// Prefilled with the current user's contact name; the required rule is attached in
        /// AddValidations.
        /// </summary>
        [ObservableProperty]
        private ValidatableObject<string> approvedBy = new ValidatableObject<string>();

        /// <summary>
        /// Shown only when the order has at least one send-report entry that is not deleted.
        /// </summary>
        [ObservableProperty]
        private bool showShareReport;

        /// <summary>
        /// Sent as "1" or "0" by every submit command.
        /// </summary>
        [ObservableProperty]
        private bool isShareReport;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrderDecisionEmailVm"/> class.
        /// </summary>
        /// <param name="navigationService">INavigationService.</param>
        /// <param name="settingService">ISettingService.</param>
        /// <param name="identityService">IIdentityService.</param>
        /// <param name="inspService">IInspectionService.</param>
        /// <param name="userService">IUserService.</param>
        /// <param name="serviceProvider">IServiceProvider.</param>
        public OrderDecisionEmailVm(INavigationService navigationService, ISettingService settingService, IIdentityService identityService, IInspectionService inspService, IUserService userService, IServiceProvider serviceProvider)
            : base(navigationService, settingService, identityService, true)
        {
            this.navigationService = navigationService;
            this._inspService = inspService;
            this._userService = userService;
            this.serviceProvider = serviceProvider;
            // Seeds one blank name row so the page has an input before data arrives;
            // InitDecisionContactEmail replaces the list only when the server returns a non-blank
            // name field.
            RecipientNameList.Add(new TextListM { Id = "1", Text = "" });
            // These picker commands are plain MAUI Commands, so their enabled state changes only
            // when the picker methods call ChangeCanExecute after toggling PopupLoading.
            this.SelectToEmailListCommand = new Command(this.SelectToEmailListAsync, obj => !this.PopupLoading);
            this.SelectCcEmailListCommand = new Command(this.SelectCcEmailListAsync, obj => !this.PopupLoading);
            this.SelectBccEmailListCommand = new Command(this.SelectBccEmailListAsync, obj => !this.PopupLoading);
        }

        /// <inheritdoc/>
        public override async Task InitializeAsync()
        {
            // Both checks must pass or only an "Invalid Id" alert is shown and no data, validation
            // rule or paid-by list is set up.
            if (ValidataionHelper.IsGuid(this.Id) && !string.IsNullOrWhiteSpace(this.DecisionType))
            {
                // A decision type other than these two leaves the text and colour unset but still
                // loads everything below.
                if (this.DecisionType.Equals("Approved", StringComparison.OrdinalIgnoreCase))
                {
                    this.DecisionTypeText = "Approve";
                    this.TitleColor = new Color(0, 173, 83);
                }
                else if (this.DecisionType.Equals("Rejected", StringComparison.OrdinalIgnoreCase))
                {
                    this.DecisionTypeText = "Reject";
                    this.TitleColor = new Color(245, 53, 78);
                    this.HasCheckReInsp = true;
                    // The alert is awaited, so the loads below start only after the user dismisses
                    // it.
                    if (this.RejectToApprove == "1")
                    {
                        await Shell.Current.DisplayAlert(string.Empty, "You are going to change your decision from \"Approved\" to \"Rejected\". Please check with the vendor urgently if the goods have been shipped or not.", "ok");
                    }
                }

                // The loads run one after another; a call that returns not Ok leaves that part at
                // its defaults without stopping the rest.
                await this.InitDecisionContactEmail();
                await this.InitContactName();
                await this.InitShowShareReport();

                // Rules are added after ApprovedBy has been prefilled, so the prefilled name
                // already satisfies the required rule.
                this.AddValidations();
                this.InitReInspPaidBy();
            }
            else
            {
                await this.AlertErrorAsync("Invalid Id");
            }
        }

        /// <inheritdoc/>
        public async Task CloseAllPopup()
        {
            // Hides the picker and the message editor; the result popup is not part of this.
            await this.NavigationService.HidePopupAsync(this.selDecisionContactView);
            await this.NavigationService.HidePopupAsync(this.editDecisionMessageView);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
        }

        /// <summary>
        /// Fills the To list, recipient names and picker candidates from one service call; when the
        /// call is not Ok or has no data, every list keeps its current contents.
        /// </summary>
        private async Task InitDecisionContactEmail() 
        {
            var data = await this._inspService.GetDecisionContactEmail(Id);
            if (data.Ok && data.Data != null)
            {
                if (!string.IsNullOrWhiteSpace(data.Data.ToEmail))
                {
                    string[] array;
                    if (data.Data.ToEmail.Contains(';'))
                    {
                        array = data.Data.ToEmail.Split(';');
                    }
                    else if (data.Data.ToEmail.Contains(','))
                    {
                        array = data.Data.ToEmail.Split(',');
                    }
                    else
                    {
                        array = new[] { data.Data.ToEmail };
                    }

                    this.ToEmailList = new ObservableCollection<PickerM>(array.Where(c => !string.IsNullOrWhiteSpace(c)).Select(item => new PickerM { Id = item, Value = item, Title = item }));
                }

                // A field of only spaces and semicolons such as " ; ;" trims to " " and counts as
                // empty, so the seeded blank row survives.
                if (!string.IsNullOrWhiteSpace(data.Data.ContactName) 
                    && !string.IsNullOrWhiteSpace(data.Data.ContactName.Trim().Trim(';')))
                {
                   this.RecipientNameList = new ObservableCollection<TextListM>();
                   var names = data.Data.ContactName.Split(';');
                   // Numbering counts only non-blank names, so "Ann;;Bob" gives Ann Id 1 and Bob
                   // Id 2, and later added rows continue from 3.
                   int i = 1;
                   foreach (var name in names)
                   {
                        if (!string.IsNullOrWhiteSpace(name))
                        {
                            this.RecipientNameList.Add(new TextListM { Id = i.ToString(), Text = name });
                            i++;
                        }
                   }
                }

                if (data.Data.ContactMailDict != null)
                {
                    var pattern = @"[\w\.-]+@[\w\.-]+\.\w+";
                    this.SelEmailList = new ObservableCollection<PickerM>(data.Data.ContactMailDict.Select(s =>
                    {
                        MatchCollection emails = Regex.Matches(s.Value, pattern);
                        string email = emails.FirstOrDefault()?.Value;
                        return new PickerM()
                        {
                            Id = s.Key,
                            Title = s.Value,
                            Value = email,
                        };
                    }));
                }
            }
        }

        private async Task InitContactName()
        {
            // When the user call fails, ApprovedBy stays empty and the required rule fails on the
            // next Validate.
            var user = await _userService.GetUser();
            if (user.Ok && user.Data != null)
            {
                ApprovedBy.Value = user.Data.ContactName;
            }
        }

        private async Task InitShowShareReport()
        {
            var data = await this._inspService.GetSendReportList(this.Id, null, 3);
            if (data.Ok && data.Data != null)
            {
                // One entry with a null DeletedTime is enough to show the share option; an empty
                // or all-deleted list leaves it hidden.
                if (data.Data.Any(s => s.DeletedTime == null))
                {
                    this.ShowShareReport = true;
                }
            }
        }

        private void InitReInspPaidBy()
        {
            // Fixed payer choices; only the selected item's Value is sent as ReInspPaidBy.
            this.ReInspPaidByList = new ObservableCollection<PickerM>()
            {
                new PickerM { Id = "Client", Value = "Client" },
                new PickerM { Id = "Vendor", Value = "Vendor" },
            };
        }

        [RelayCommand]
        private async Task SaveOnlyAsync()
        {
            // Save-only skips Validate and relies on this confirmation instead, so it can store a
            // decision with no To address and no approver name.
            var msg = await Shell.Current.DisplayAlert(string.Empty, "Only save your decision and no email will be sent. \nAre you sure to continue?", "Yes", "No");
            if (msg)
            {
                // SendEmail "0" with IsPreview "0" marks a plain save; every null field is sent as
                // an empty string.
                var res = await _inspService.SetDecision(new SetInspDecisionInput()
                {
                    InspId = Id ?? "",
                    NewSendId = newSendId ?? "",
                    NewVerifyCode = newVerifyCode ?? "",
                    Act = DecisionType ?? "",
                    Name = TextHelper.ListToString(RecipientNameList.Select(s => s.Text).ToList(), ";") ?? "",
                    To = TextHelper.ListToString(ToEmailList.Select(s => s.Value).ToList(), ";") ?? "",
                    Cc = TextHelper.ListToString(CcEmailList.Select(s => s.Value).ToList(), ";") ?? "",
                    Bcc = TextHelper.ListToString(BccEmailList.Select(s => s.Value).ToList(), ";") ?? "",
                    Msg = Message ?? "",
                    SendEmail = "0",
                    IsPreview = "0",
                    ByName = ApprovedBy.Value ?? "",
                    IsShareReport = IsShareReport ? "1" : "0",
                    IsReInsp = IsReInsp ? "1" : "0",
                    ReInspReq = IsReInsp ? ReInspReq: "",
                    ReInspPaidBy = (IsReInsp && ReInspPaidByItem != null && !string.IsNullOrWhiteSpace(this.ReInspPaidByItem.Value)) ? this.ReInspPaidByItem.Value : "",
                }, CancellationTokenSource.Token);

                // The result checks run in order: null result, failure with ErrorLevel None
                // (returns with no alert), failure with a message, then missing Data; only after
                // all four pass is success reported.
                if (res == null)
                {
                    await this.AlertErrorAsync("Data is empty");
                    return;
                }

                if (!res.Ok && res.ErrorLevel == Services.ErrorLevel.None)
                {
                    return;
                }

                if (!res.Ok && !string.IsNullOrWhiteSpace(res.Msg))
                {
                    await this.AlertErrorAsync(res.Msg);
                    return;
                }

                if (res.Data == null)
                {
                    await this.AlertErrorAsync("Data is empty");
                    return;
                }

                // Broadcasts a string carrying the decision type, for example
                // "OrderDecisionChanged:Rejected", to any recipients registered on the default
                // messenger, before the alert and navigating back.
                WeakReferenceMessenger.Default.Send($"OrderDecisionChanged:{DecisionType}");
                await Shell.Current.DisplayAlert(string.Empty, "Successfully saved", "Ok");
                await BackAsync();
            }
        }

        [RelayCommand]
        private async Task PreviewEmailAsync()
        {
            // An invalid form returns before any service call, with errors shown through
            // ApprovedBy and ToEmailError.
            this.Validate();
            if (!this.IsValid)
            {
                return;
            }

            // IsPreview "1" with SendEmail "0" requests the composed email; the send id and verify
            // code match those a later send from this page will use.
            var res = await _inspService.SetDecision(new SetInspDecisionInput()
            {
                InspId = Id ?? "",
                NewSendId = newSendId ?? "",
                NewVerifyCode = newVerifyCode ?? "",
                Act = DecisionType ?? "",
                Name = TextHelper.ListToString(RecipientNameList.Select(s => s.Text).ToList(), ";") ?? "",
                To = TextHelper.ListToString(ToEmailList.Select(s => s.Value).ToList(), ";") ?? "",
                Cc = TextHelper.ListToString(CcEmailList.Select(s => s.Value).ToList(), ";") ?? "",
                Bcc = TextHelper.ListToString(BccEmailList.Select(s => s.Value).ToList(), ";") ?? "",
                Msg = Message ?? "",
                SendEmail = "0",
                IsPreview = "1",
                ByName = ApprovedBy.Value ?? "",
                IsShareReport = IsShareReport ? "1" : "0",
                IsReInsp = IsReInsp ? "1" : "0",
                ReInspReq = IsReInsp ? ReInspReq : "",
                ReInspPaidBy = (IsReInsp && ReInspPaidByItem != null && !string.IsNullOrWhiteSpace(this.ReInspPaidByItem.Value)) ? this.ReInspPaidByItem.Value : "",
            }, CancellationTokenSource.Token);

            if (res == null)
            {
                await this.AlertErrorAsync("Data is empty");
                return;
            }

            if (!res.Ok && res.ErrorLevel == Services.ErrorLevel.None)
            {
                return;
            }

            if (!res.Ok && !string.IsNullOrWhiteSpace(res.Msg))
            {
                await this.AlertErrorAsync(res.Msg ?? "");
                return;
            }

            if (res.Data == null)
            {
                await this.AlertErrorAsync("Data is empty");
                return;
            }

            // Each query value is URL-encoded so characters such as '&' or '=' in the subject or
            // content do not split the query string read by EmailPage.
            await Shell.Current.GoToAsync($"EmailPage?to={TextHelper.EncodeUrl(res.Data.To)}&cc={TextHelper.EncodeUrl(res.Data.Cc)}&bcc={TextHelper.EncodeUrl(res.Data.Bcc)}&subject={TextHelper.EncodeUrl(res.Data.Subject)}&content={TextHelper.EncodeUrl(res.Data.Content)}");
        }

        [RelayCommand]
        private async Task SendEmailAsync()
        {
            // Validation runs before the confirmation, so the dialog appears only for a complete
            // form.
            this.Validate();
            if (!this.IsValid)
            {
                return;
            }

            var msg = await Shell.Current.DisplayAlert(string.Empty, "Are you sure to send the email?", "Yes", "No");
            if (msg)
            {
                // Differs from the save-only request only in SendEmail "1"; the other fields are
                // built the same way.
                var res = await _inspService.SetDecision(new SetInspDecisionInput()
                {
                    InspId = Id ?? "",
                    NewSendId = newSendId ?? "",
                    NewVerifyCode = newVerifyCode ?? "",
                    Act = DecisionType ?? "",
                    Name = TextHelper.ListToString(RecipientNameList.Select(s => s.Text).ToList(), ";") ?? "",
                    To = TextHelper.ListToString(ToEmailList.Select(s => s.Value).ToList(), ";") ?? "",
                    Cc = TextHelper.ListToString(CcEmailList.Select(s => s.Value).ToList(), ";") ?? "",
                    Bcc = TextHelper.ListToString(BccEmailList.Select(s => s.Value).ToList(), ";") ?? "",
                    Msg = Message ?? "",
                    SendEmail = "1",
                    IsPreview = "0",
                    ByName = ApprovedBy.Value ?? "",
                    IsShareReport = IsShareReport ? "1" : "0",
                    IsReInsp = IsReInsp ? "1" : "0",
                    ReInspReq = IsReInsp ? ReInspReq : "",
                    ReInspPaidBy = (IsReInsp && ReInspPaidByItem != null && !string.IsNullOrWhiteSpace(this.ReInspPaidByItem.Value)) ? this.ReInspPaidByItem.Value : "",
                }, CancellationTokenSource.Token);

                if (res == null)
                {
                    await this.AlertErrorAsync("Data is empty");
                    return;
                }

                if (!res.Ok && res.ErrorLevel == Services.ErrorLevel.None)
                {
                    return;
                }

                if (!res.Ok && !string.IsNullOrWhiteSpace(res.Msg))
                {
                    await this.AlertErrorAsync(res.Msg);
                    return;
                }

                if (res.Data == null)
                {
                    await this.AlertErrorAsync("Data is empty");
                    return;
                }

                // The decision-changed message goes out before the result popup; BackAsync runs
                // only after the awaited ShowPopupAsync task completes.
                this.resultView = new ResultView();
                WeakReferenceMessenger.Default.Send($"OrderDecisionChanged:{DecisionType}");
                await this.navigationService.ShowPopupAsync(this.resultView);
                await BackAsync();
            }
        }

        [RelayCommand]
        private async Task UpdateShareReportAsync()
        {
            // Each call flips the flag; its value is read only when a submit command builds the
            // request.
            this.IsShareReport = !this.IsShareReport;
        }

        [RelayCommand]
        private async Task SelectReInspAsync()
        {
            // Turning re-inspection off does not clear ReInspReq or the chosen payer; the submit
            // commands send them empty while IsReInsp is false.
            this.IsReInsp = !this.IsReInsp;
        }

        /// <summary>
        /// Opens the picker for the To list: disables all three picker commands, gives a fresh view
        /// model the candidates and the current To list, and waits on the popup.
        /// </summary>
        private async void SelectToEmailListAsync(object obj)
        {
            this.PopupLoading = true;
            this.SelectToEmailListCommand.ChangeCanExecute();
            this.SelectCcEmailListCommand.ChangeCanExecute();
            this.SelectBccEmailListCommand.ChangeCanExecute();
            // A new view model is resolved on each opening, so no selection state carries over
            // from an earlier picker.
            var viewmodel = this.serviceProvider.GetRequiredService<SelDecisionContactViewModel>();
            viewmodel.EmailList = this.SelEmailList;
            viewmodel.SelectedEmailList = this.ToEmailList;
            this.selDecisionContactView = new SelDecisionContactView(viewmodel);
            (this.selDecisionContactView.BindingContext as SelDecisionContactViewModel).OnFinishedEdit += this.SelDecisionContactViewModel_OnFinishedChooise;
            // The continuation runs after the popup task ends, possibly off the UI thread, so it
            // detaches the handler, clears the field and marshals the command re-enable to the
            // main thread.
            await this.navigationService.ShowPopupAsync(this.selDecisionContactView).ContinueWith(async e =>
            {
                // The finish handler may already have detached itself; removing a handler that is
                // not subscribed does nothing, so detaching again here is harmless.
                if (this.selDecisionContactView != null)
                {
                    (this.selDecisionContactView.BindingContext as SelDecisionContactViewModel).OnFinishedEdit -= this.SelDecisionContactViewModel_OnFinishedChooise;
                    this.selDecisionContactView = null;
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    this.PopupLoading = false;
                    this.SelectToEmailListCommand.ChangeCanExecute();
                    this.SelectCcEmailListCommand.ChangeCanExecute();
                    this.SelectBccEmailListCommand.ChangeCanExecute();
                });
            });
        }

        private async void SelDecisionContactViewModel_OnFinishedChooise(object sender, IEnumerable<PickerM> e)
        {
            this.ToEmailList = new(e.DistinctBy(c => c.Value));
            (sender as SelDecisionContactViewModel).OnFinishedEdit -= this.SelDecisionContactViewModel_OnFinishedChooise;
            await this.navigationService.HidePopupAsync(this.selDecisionContactView);
        }

        /// <summary>
        /// Same flow as the To picker, but it starts from CcEmailList and uses the Cc finish
        /// handler.
        /// </summary>
        private async void SelectCcEmailListAsync(object obj)
        {
            this.PopupLoading = true;
            this.SelectToEmailListCommand.ChangeCanExecute();
            this.SelectCcEmailListCommand.ChangeCanExecute();
            this.SelectBccEmailListCommand.ChangeCanExecute();
            var viewmodel = this.serviceProvider.GetRequiredService<SelDecisionContactViewModel>();
            viewmodel.EmailList = this.SelEmailList;
            viewmodel.SelectedEmailList = this.CcEmailList;
            this.selDecisionContactView = new SelDecisionContactView(viewmodel);
            (this.selDecisionContactView.BindingContext as SelDecisionContactViewModel).OnFinishedEdit += this.SelDecisionContactViewModel_OnFinishedCcChooise;
            await this.navigationService.ShowPopupAsync(this.selDecisionContactView).ContinueWith(async e =>
            {
                if (this.selDecisionContactView != null)
                {
                    (this.selDecisionContactView.BindingContext as SelDecisionContactViewModel).OnFinishedEdit -= this.SelDecisionContactViewModel_OnFinishedCcChooise;
                    this.selDecisionContactView = null;
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    this.PopupLoading = false;
                    this.SelectToEmailListCommand.ChangeCanExecute();
                    this.SelectCcEmailListCommand.ChangeCanExecute();
                    this.SelectBccEmailListCommand.ChangeCanExecute();
                });
            });
        }

        /// <summary>
        /// Writes the de-duplicated choice into CcEmailList; no validation runs because Cc is
        /// optional.
        /// </summary>
        private async void SelDecisionContactViewModel_OnFinishedCcChooise(object sender, IEnumerable<PickerM> e)
        {
            this.CcEmailList = new(e.DistinctBy(c => c.Value));
            (sender as SelDecisionContactViewModel).OnFinishedEdit -= this.SelDecisionContactViewModel_OnFinishedCcChooise;
            await this.navigationService.HidePopupAsync(this.selDecisionContactView);
        }

        /// <summary>
        /// Same flow as the To picker, but it starts from BccEmailList and uses the Bcc finish
        /// handler.
        /// </summary>
        private async void SelectBccEmailListAsync(object obj)
        {
            this.PopupLoading = true;
            this.SelectToEmailListCommand.ChangeCanExecute();
            this.SelectCcEmailListCommand.ChangeCanExecute();
            this.SelectBccEmailListCommand.ChangeCanExecute();
            var viewmodel = this.serviceProvider.GetRequiredService<SelDecisionContactViewModel>();
            viewmodel.EmailList = this.SelEmailList;
            viewmodel.SelectedEmailList = this.BccEmailList;
            this.selDecisionContactView = new SelDecisionContactView(viewmodel);
            (this.selDecisionContactView.BindingContext as SelDecisionContactViewModel).OnFinishedEdit += this.SelDecisionContactViewModel_OnFinishedBccChooise;
            await this.navigationService.ShowPopupAsync(this.selDecisionContactView).ContinueWith(async e =>
            {
                if (this.selDecisionContactView != null)
                {
                    (this.selDecisionContactView.BindingContext as SelDecisionContactViewModel).OnFinishedEdit -= this.SelDecisionContactViewModel_OnFinishedBccChooise;
                    this.selDecisionContactView = null;
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    this.PopupLoading = false;
                    this.SelectToEmailListCommand.ChangeCanExecute();
                    this.SelectCcEmailListCommand.ChangeCanExecute();
                    this.SelectBccEmailListCommand.ChangeCanExecute();
                });
            });
        }

        /// <summary>
        /// Writes the de-duplicated choice into BccEmailList; no validation runs because Bcc is
        /// optional.
        /// </summary>
        private async void SelDecisionContactViewModel_OnFinishedBccChooise(object sender, IEnumerable<PickerM> e)
        {
            this.BccEmailList = new(e.DistinctBy(c => c.Value));
            (sender as SelDecisionContactViewModel).OnFinishedEdit -= this.SelDecisionContactViewModel_OnFinishedBccChooise;
            await this.navigationService.HidePopupAsync(this.selDecisionContactView);
        }

        // Public Properties
        public Command SelectBccEmailListCommand { get; set; }

        /// <summary>
        /// Enabled only while PopupLoading is false; the predicate is re-read each time the picker
        /// methods call ChangeCanExecute.
        /// </summary>
        public Command SelectCcEmailListCommand { get; set; }

        public Command SelectToEmailListCommand { get; set; }

        [RelayCommand]
        private async Task EditDecisionMessageAsync()
        {
            this.PopupLoading = true;
            this.EditDecisionMessageCommand.NotifyCanExecuteChanged();
            var viewmodel = this.serviceProvider.GetRequiredService<EditDecisionMessageViewModel>();
            viewmodel.DecisionType = this.DecisionType;
            // For a rejection the editor also receives the order Id; for approvals that property
            // is left unset.
            if (this.DecisionType.Equals("Rejected", StringComparison.OrdinalIgnoreCase))
            {
                viewmodel.Id = Id;
            }

            // GetData is a callback, so the editor reads Message at the moment it calls it, and
            // each call gets a new TextM Id.
            viewmodel.GetData = () => new TextM()
            {
                Id = Guid.NewGuid().ToString(),
                Content = Message,
                Title = "Edit Decision Message",
            };
            this.editDecisionMessageView = new EditDecisionMessageView(viewmodel);
            (this.editDecisionMessageView.BindingContext as EditDecisionMessageViewModel).OnFinishedEdit += this.OrderDecisionEmailVm_OnFinishedEdit;
            // Same cleanup pattern as the pickers: detach, clear the field, then re-enable on the
            // main thread.
            await this.navigationService.ShowPopupAsync(this.editDecisionMessageView).ContinueWith(async e =>
            {
                if (this.editDecisionMessageView != null)
                {
                    (this.editDecisionMessageView.BindingContext as EditDecisionMessageViewModel).OnFinishedEdit -= this.OrderDecisionEmailVm_OnFinishedEdit;
                    this.editDecisionMessageView = null;
                }

                MainThread.BeginInvokeOnMainThread(() =>
                {
                    this.PopupLoading = false;
                    this.EditDecisionMessageCommand.NotifyCanExecuteChanged();
                });
            });
        }

        private async void OrderDecisionEmailVm_OnFinishedEdit(object sender, TextM e)
        {
            // The edited content becomes Message, which every submit command sends as Msg.
            this.Message = e.Content;
            (sender as EditDecisionMessageViewModel).OnFinishedEdit -= this.OrderDecisionEmailVm_OnFinishedEdit;
            await this.navigationService.HidePopupAsync(this.editDecisionMessageView);
        }

        [RelayCommand]
        private void RemoveToEmail(object toEmail)
        {
            // Arguments that are not PickerM are ignored, but the To list is revalidated either
            // way so ToEmailError updates at once.
            if (toEmail != null && toEmail is PickerM)
            {
                this.ToEmailList.Remove(toEmail as PickerM);
            }

            this.ValidateToEmail();
        }

        [RelayCommand]
        private void RemoveBccEmail(object toEmail)
        {
            if (toEmail != null && toEmail is PickerM)
            {
                // Removal is by reference; nothing happens if the item is not in the list.
                this.BccEmailList.Remove(toEmail as PickerM);
            }
        }

        [RelayCommand]
        private void RemoveCcEmail(object toEmail)
        {
            if (toEmail != null && toEmail is PickerM)
            {
                this.CcEmailList.Remove(toEmail as PickerM);
            }
        }

        [RelayCommand]
        private async Task AddRecipientNameAsync()
        {
            // New rows continue from the last row's Id: after rows 1 and 3 the next is 4. If the
            // list is empty or the last Id is not an integer, nothing is added.
            var lastOne = this.RecipientNameList.LastOrDefault();
            if (lastOne != null && ValidataionHelper.IsInt(lastOne.Id))
            {
                foreach (var item in this.RecipientNameList)
                {
                    // Once a second row exists, every row, the first included, is marked
                    // deletable.
                    item.HasDelete = true;
                }

                this.RecipientNameList.Add(new TextListM { Id = (Convert.ToInt32(lastOne.Id) + 1).ToString(), Text = "", HasDelete = true });
            }
        }

        [RelayCommand]
        private void RemoveRecipientName(object obj)
        {
            if (obj != null && obj is TextListM)
            {
                // Removing the last row lets its Id be reused: rows 1, 2, 3 minus 3 gives a new
                // row Id 3. With every row removed, no more rows can be added.
                this.RecipientNameList.Remove(obj as TextListM);
            }
        }

        private void AddValidations()
        {
            // Added on each InitializeAsync that passes the Id check; the empty-string check
            // covers a failed user lookup.
            this.ApprovedBy.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = "Approved by is required." });
        }

        private void Validate()
        {
            // The && short-circuits: when ApprovedBy fails, ValidateToEmail is skipped and
            // ToEmailError keeps its earlier text.
            this.IsValid = this.ApprovedBy.Validate() && this.ValidateToEmail();
        }

        private bool ValidateToEmail()
        {
            // Only emptiness is checked; the address format of the items is not checked here.
            if (this.ToEmailList.Count() == 0)
            {
                this.ToEmailError = "To email is required.";
                return false;
            }

            this.ToEmailError = string.Empty;
            return true;
        }
    }
}
