/*
 * Drives the report section of an inspection detail screen. It decides whether the client may
 * approve or reject, shows an existing decision with a colour and a toggle label, and loads the
 * inspection's report entries, splitting "onlinerep" entries from downloadable attachments. A
 * messenger string "OrderDecisionChanged:<conclusion>" updates Insp.ClientConclusion and reruns
 * LoadDetails, so a decision made on OrderDecisionEmailPage shows here. Online reports become PDFs
 * on demand: the service first says whether a PDF exists, and otherwise an auth string is fetched
 * and a PDF created before download. Dispose removes the messenger registration made in the
 * constructor.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CyleVia.Portal.Common;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.Core.Services;

public partial class DetailReportSegmentService : ProductSegmentService
{
    public Command PopupSelVendor { get; set; }
    private bool _popupLoading;
    /// <summary>
    /// Raises PropertyChanged on every assignment, including when the new value equals the old one.
    /// </summary>
    public bool PopupLoading
    {
        get => _popupLoading;
        set
        {
            _popupLoading = value;
            this.OnPropertyChanged(nameof(PopupLoading));
        }
    }

    /// <summary>
    /// The toolkit source generator turns each [ObservableProperty] field into a public property
    /// (HasDecision, ClientConclusion, and so on) that raises change notifications.
    /// </summary>
    [ObservableProperty]
    private bool _hasDecision;
    [ObservableProperty]
    private bool _hasDecisionSendEmail;

    [ObservableProperty]
    private bool _hasClientConclusion;
    [ObservableProperty]
    private string _clientConclusion;
    /// <summary>
    /// Stays white until LoadDetails sees an Approved or Rejected conclusion.
    /// </summary>
    [ObservableProperty]
    private Microsoft.Maui.Graphics.Color _clientConclusionColor = new(255, 255, 255);
    [ObservableProperty]
    private string _changeDecisionText;

    [ObservableProperty]
    private ICommand _changeDecisionCommand;

    [ObservableProperty]
    private bool _hasOnlineReport;
    [ObservableProperty]
    private ObservableCollection<OrderReportM> _onlineReportList = new();
    [ObservableProperty]
    private bool _hasReportAttachment;
    [ObservableProperty]
    private ObservableCollection<OrderProAttachM> _reportAttachList = new();

    [ObservableProperty]
    private bool _isDownloading;

    private Inspection insp;

    public DetailReportSegmentService(INavigationService navigationService, IServiceProvider serviceProvider, InspectionSegmentServiceConfig config) : base(navigationService, serviceProvider, config)
    {
        // Exposed as ChangeDecisionCommand for the "Change to ..." button whose text LoadDetails
        // sets.
        ChangeDecisionCommand = new AsyncRelayCommand(ChangeDecisionAsync);

        // The handler receives every string message on the default messenger, so it acts only on
        // the decision-changed prefix.
        WeakReferenceMessenger.Default.Register<string>(this, async (r, m) =>
        {
            if (m != null)
            {
                if (m.StartsWith("OrderDecisionChanged:"))
                {
                    // Takes the text between the first and second colon, e.g.
                    // "OrderDecisionChanged:Approved" gives "Approved"; nothing after the colon
                    // gives an empty conclusion.
                    var conclusion = m.Split(":")[1];
                    Insp.ClientConclusion = conclusion;
                    await LoadDetails();
                }
            }
        });
    }

    protected override async Task LoadDetails()
    {
        // Only these six service types offer a client decision; for any other type the decision
        // block below is skipped entirely.
        HasDecision = Insp.ServiceTypeId == (int)ServiceTypeEnum.AsItIsInspection ||
            Insp.ServiceTypeId == (int)ServiceTypeEnum.LoadingSupervision ||
            Insp.ServiceTypeId == (int)ServiceTypeEnum.AQFInspection ||
            Insp.ServiceTypeId == (int)ServiceTypeEnum.Production ||
            Insp.ServiceTypeId == (int)ServiceTypeEnum.AirwayBillSealing ||
            Insp.ServiceTypeId == (int)ServiceTypeEnum.Loading;

        if (HasDecision)
        {
            // No conclusion yet, so the approve/reject send-email actions are offered.
            if (string.IsNullOrWhiteSpace(Insp.ClientConclusion))
            {
                HasDecisionSendEmail = true;
            }
            else if (string.Compare(Insp.ClientConclusion, "Approved", true) == 0
                || string.Compare(Insp.ClientConclusion, "Rejected", true) == 0) //already decided
            {
                // Compared case-insensitively, so "approved" or "REJECTED" also count as decided.
                HasDecisionSendEmail = false;
                ClientConclusion = Insp.ClientConclusion;
                HasClientConclusion = true;

                if (string.Compare(Insp.ClientConclusion, "Approved", true) == 0)
                {
                    // Green for Approved; the label offers the opposite decision.
                    ClientConclusionColor = new Microsoft.Maui.Graphics.Color(0, 173, 83);
                    ChangeDecisionText = "Change to Reject";
                }
                else if (string.Compare(Insp.ClientConclusion, "Rejected", true) == 0)
                {
                    // Red for Rejected.
                    ClientConclusionColor = new Microsoft.Maui.Graphics.Color(245, 53, 78);
                    ChangeDecisionText = "Change to Approve";
                }
            }
            else
            {
                // A conclusion other than Approved or Rejected hides the send-email actions
                // without showing a conclusion.
                HasDecisionSendEmail = false;
            }
        }

        //get online report
        var res = await _inspService.GetInspReportList(IsCreatingReInspection ? Insp.ReferenceInspectionId.ToString() : Id);
        // On a failed or empty response both lists keep whatever they held before.
        if (res != null && res.Ok && res.Data != null)
        {
            // Only entries whose DataSourceType is "onlinerep" (any case) become online reports,
            // keyed by RelatedGuidId for OnlineReportAsync.
            OnlineReportList = new ObservableCollection<OrderReportM>(res.Data
                .Where(s => s.DataSourceType != null && s.DataSourceType.Equals("onlinerep", StringComparison.OrdinalIgnoreCase))
                .Select(s => new OrderReportM
                {
                    RelatedGuidId = s.RelatedGuidID.ToStr(),
                    Title = s.Title,
                    PathAndName = s.PathAndName
                }));

            var reportAttach = new List<OrderProAttachM>();
            // A null DataSourceType is read as "" here, so every entry lands in exactly one of the
            // two lists.
            var nonOnlineRep = res.Data.Where(s => !(s.DataSourceType ?? "").Equals("onlinerep", StringComparison.OrdinalIgnoreCase));
            foreach (var item in nonOnlineRep)
            {
                // These files already exist on the server, so progress is fixed at complete.
                reportAttach.Add(new OrderProAttachM
                {
                    Id = item.AttachID.ToString(),
                    Name = item.Title,
                    Path = item.PathAndName,
                    FileSize = TextHelper.ShowFileSize(item.FileSize),
                    UploadProgressText = "100%",
                    UploadProgressNum = 1,
                    FileSizeInt = item.FileSize,
                    FileType = item.FileType,
                    DownloadUrl = item.DownloadUrl,
                });
            }
            ReportAttachList = new ObservableCollection<OrderProAttachM>(reportAttach);
        }

        // The Has flags are only ever set to true here, based on the list counts after loading.
        if (OnlineReportList.Count > 0)
        {
            HasOnlineReport = true;
        }

        if (ReportAttachList.Count > 0)
        {
            HasReportAttachment = true;
        }
    }

    /// <summary>
    /// Generated as DownloadAttachCommand; ids that are not GUIDs are ignored without a prompt.
    /// </summary>
    [RelayCommand]
    private async Task DownloadAttachAsync(string id)
    {
        if (ValidataionHelper.IsGuid(id))
        {
            if (await Shell.Current.DisplayAlert("", "Are you sure to dowmload this item?", "Yes", "No"))
            {
                // Matches by the attachment id set from AttachID in LoadDetails.
                var curAttach = ReportAttachList.FirstOrDefault(s => s.Id == id);
                await DownloadAttachAsync(curAttach);
            }
        }
    }

    /// <summary>
    /// Reads the stored decision time from the inspection's OtherInfo XML and lets
    /// InspectionHelper.CheckClientConclusionDate decide whether a change is still allowed; if not,
    /// it warns and stops before any navigation.
    /// </summary>
    private async Task ChangeDecisionAsync()
    {
        var xmlHelper = new XmlHelper(Insp.OtherInfo);
        var decisionDate = xmlHelper.GetNodeValue("Root/Forms/ClientConclusionDateTime");
        if (!Helpers.InspectionHelper.CheckClientConclusionDate(Insp.ClientConclusion, decisionDate))
        {
            await Shell.Current.DisplayAlert("", "This shipment was approved more than 2 days ago (conclusion date: " + decisionDate + "), "
                + "it is probably too late to change your decision. Please check with the vendor urgently if the goods have been shipped or not.", "ok");
            return;
        }

        if (string.Compare(Insp.ClientConclusion, "Approved", true) == 0) //to reject
        {
            // Approved to Rejected passes rejectToApprove=1 along with decType=Rejected.
            await Shell.Current.GoToAsync($"OrderDecisionEmailPage?id={Id}&decType=Rejected&rejectToApprove=1");
        }

        if (string.Compare(Insp.ClientConclusion, "Rejected", true) == 0)
        {
            // Rejected to Approved passes only decType=Approved.
            await Shell.Current.GoToAsync($"OrderDecisionEmailPage?id={Id}&decType=Approved");
        }
    }

    /// <summary>
    /// Generated as OnlineReportCommand; repId is the RelatedGuidId of a row in OnlineReportList.
    /// </summary>
    [RelayCommand]
    private async Task OnlineReportAsync(string repId)
    {
        // Stops with no message when RequestWriteAsync returns false.
        if (!await RequestWriteAsync())
        {
            return;
        }

        if (string.IsNullOrWhiteSpace(repId))
        {
            await Shell.Current.DisplayAlert("", "Invalid report id.", "ok");
            return;
        }

        try
        {
            var curReport = OnlineReportList.FirstOrDefault(x => x.RelatedGuidId.Equals(repId));
            if (curReport == null)
            {
                await Shell.Current.DisplayAlert("", "Report was not found.", "ok");
                return;
            }

            try
            {
                IsDownloading = true;

                // Server codes: "pdf-draft" and "rep-not-completed" only inform, "pdf-exist"
                // downloads the stored file, and any other code builds a new PDF.
                var outputModel = await _inspService.CheckExistsRepPdf(repId, CancellationTokenSource.Token);
                if (outputModel.Ok && outputModel.Data != null)
                {
                    if (outputModel.Data.Code == "pdf-draft")
                    {
                        await Shell.Current.DisplayAlert("", "This is a draft report and no pdf to download.", "ok");
                    }
                    else if (outputModel.Data.Code == "pdf-exist")
                    {
                        await DownloadPdfAsync(outputModel.Data.PathAndName, outputModel.Data.Title, true);
                    }
                    else if (outputModel.Data.Code == "rep-not-completed")
                    {
                        await Shell.Current.DisplayAlert("", "The report is not completed. Please try again later.", "ok");
                    }
                    else
                    {
                        // "pic-found" marks an overseas report; the flag picks the auth and
                        // PDF-creation endpoints and is passed on to the download.
                        var isOverSea = outputModel.Data.Code == "pic-found";
                        var authOutput = await _inspService.GetReportApiAuthString(repId, CancellationTokenSource.Token, isOverSea);
                        if (authOutput.Ok && authOutput.Data != null)
                        {
                            // Both values are URL-encoded because they are put straight into the
                            // query string below.
                            var timestamp = TextHelper.EncodeUrl(authOutput.Data.Timestamp);
                            var authString = TextHelper.EncodeUrl(authOutput.Data.AuthString);

                            var createPdfResOutput = await _inspService.CreateReportPdf($"&timestamp={timestamp}&authString={authString}&from=p&lang=English&simple=0&showPic=1", isOverSea);
                            // The new PDF can be downloaded only when the result succeeds and
                            // carries a "pdfUrl" argument.
                            if (createPdfResOutput.Success && createPdfResOutput.Args != null && createPdfResOutput.Args.ContainsKey("pdfUrl"))
                            {
                                await DownloadPdfAsync(createPdfResOutput.Args["pdfUrl"], outputModel.Data.Title, isOverSea);
                            }
                            else
                            {
                                await Shell.Current.DisplayAlert("", "Failed to create report pdf.", "ok");
                            }
                        }
                        else if (authOutput.Ok || authOutput.ErrorLevel != ErrorLevel.None)
                        {
                            // Reached when the call succeeded without data or reported an error
                            // level; a failure with ErrorLevel.None shows nothing.
                            await Shell.Current.DisplayAlert("", "Failed to download report because authorization failed.", "ok");
                        }
                    }
                }
                else if (outputModel.Ok || outputModel.ErrorLevel != ErrorLevel.None)
                {
                    // Prefers the server's own message when the call failed and supplied one.
                    if (!outputModel.Ok && !string.IsNullOrWhiteSpace(outputModel.Msg))
                    {
                        await Shell.Current.DisplayAlert("", outputModel.Msg, "ok");
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("", "Failed.", "ok");
                    }
                }
            }
            catch (Exception ex)
            {
                // The inspection id goes into the Sentry report only when it is a GUID.
                ex.SendSentryException(ValidataionHelper.IsGuid(Id) ? ("id=" + Id) : "");
                await Shell.Current.DisplayAlert("", "Failed to download.", "ok");
                IsDownloading = false;
            }
            finally
            {
                // Runs on every path, so the downloading indicator is cleared after success,
                // failure or early messages.
                IsDownloading = false;
            }
        }
        catch (Exception ex)
        {
            ex.SendSentryException(ValidataionHelper.IsGuid(Id) ? ("id=" + Id) : "");

            // This outer catch covers failures outside the download block, such as the report
            // lookup, and shows its alert on the main thread.
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await Shell.Current.DisplayAlert("", "Failed to obtain online report.", "ok");
            });
        }
    }

    /// <summary>
    /// Generated as ApprovedCommand; goes to the decision email page for an Approved decision on
    /// this inspection.
    /// </summary>
    [RelayCommand]
    private async Task ApprovedAsync()
    {
        await Shell.Current.GoToAsync($"OrderDecisionEmailPage?id={Id}&decType=Approved");
    }

    /// <summary>
    /// Generated as RejectedCommand; same page with decType=Rejected and no rejectToApprove flag.
    /// </summary>
    [RelayCommand]
    private async Task RejectedAsync()
    {
        await Shell.Current.GoToAsync($"OrderDecisionEmailPage?id={Id}&decType=Rejected");
    }

    public override void Dispose()
    {
        // Unregistering before base disposal stops messages from reloading details on a disposed
        // service.
        WeakReferenceMessenger.Default.Unregister<string>(this);
        base.Dispose();
    }
}
