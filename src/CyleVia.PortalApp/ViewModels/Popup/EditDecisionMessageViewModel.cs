/*
 * Popup view model for editing a decision message held as a TextM item, offering two phrase lists
 * whose entries can be appended to its Content. It listens to its own PropertyChanged: setting Id
 * loads remark options from the inspection service into RptRmarkList, and setting DecisionType
 * rebuilds SelMessList with two fixed messages chosen by that type. AppendText adds a chosen
 * phrase after stripping HTML and escape characters, Validate rejects blank content, and Normalize
 * trims it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Inspections;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Base;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.ViewModels.Popup;

public partial class EditDecisionMessageViewModel : EditPopupViewModelBase<TextM>
{

    private readonly IInspectionService _inspService;

    /// <summary>
    /// The generated DecisionType property raises PropertyChanged with "DecisionType", which makes
    /// the handler rebuild SelMessList.
    /// </summary>
    [ObservableProperty]
    private string _decisionType;


    /// <summary>
    /// Setting the generated Id property raises "Id", which starts the remark list load for that
    /// id.
    /// </summary>
    [ObservableProperty]
    private string _id;

    [ObservableProperty]
    private ObservableCollection<PickerM> _rptRmarkList;

    [ObservableProperty]
    private ObservableCollection<PickerM> _selMessList;

    public EditDecisionMessageViewModel(INavigationService navigationService, AppEnvironment.ISettingService settingService, IIdentityService identityService, IInspectionService inspService) : base(navigationService, settingService, identityService)
    {
        // The view model subscribes to its own change events, so the lists react to whoever sets
        // Id or DecisionType.
        PropertyChanged += EditDecisionMessageViewModel_PropertyChanged;
        _inspService = inspService;
    }

    /// <summary>
    /// Declared async void to fit the event signature; the setter of Id returns before the remark
    /// list has been loaded.
    /// </summary>
    private async void EditDecisionMessageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "Id")
        {
            await InitSelectRptRmark();
        }

        if (e.PropertyName == "DecisionType")
        {
            var data = new List<PickerM>();
            // The comparison ignores case, so "approved" or "APPROVED" selects the approval pair,
            // and any other value, such as "Rejected", selects the rejection pair.
            if (DecisionType.Equals("Approved", StringComparison.OrdinalIgnoreCase))
            {
                // Each PickerM carries the full sentence as both Id and Value, so the text itself
                // is the choice.
                data.Add(new PickerM() { Id = "The inspection result is approved by the client, please arrange the shipment.", Value = "The inspection result is approved by the client, please arrange the shipment." });
                data.Add(new PickerM() { Id = "The inspection result is accepted by the client, but please inspection the remarks for the future.", Value = "The inspection result is accepted by the client, but please inspection the remarks for the future." });
            }
            else
            {
                data.Add(new PickerM() { Id = "The inspection result is rejected by the client, please rework and arrange a re-inspection.", Value = "The inspection result is rejected by the client, please rework and arrange a re-inspection." });
                data.Add(new PickerM() { Id = "The inspection result is rejected by the client, please rework and send photos of the reworked goods to the client.", Value = "The inspection result is rejected by the client, please rework and send photos of the reworked goods to the client." });

            }
            // The whole collection is replaced rather than edited, so the generated setter raises
            // one change for the binding.
            SelMessList = new ObservableCollection<PickerM>(data);
        }
    }

    /// <summary>
    /// Checks run in order: a null result alerts "Data is empty", a failure with ErrorLevel None
    /// returns silently, a failure with a message alerts it, and otherwise any data becomes
    /// RptRmarkList.
    /// </summary>
    protected async Task InitSelectRptRmark()
    {

        var result = await _inspService.GetReportProblemRemarkList(Id);
        if (result == null)
        {
            await AlertErrorAsync("Data is empty");
            return;
        }
        // A quiet failure leaves RptRmarkList as it was and shows nothing.
        if (!result.Ok && result.ErrorLevel == ErrorLevel.None)
        {
            return;
        }
        // A failure with a set error level but a blank Msg is not stopped here and goes on to the
        // Data check.
        if (!result.Ok && !string.IsNullOrWhiteSpace(result.Msg))
        {
            await AlertErrorAsync(result.Msg);
            return;
        }

        if (result.Data != null)
        {
            var data = new List<PickerM>();
            foreach (var item in result.Data)
            {
                // Each remark becomes a PickerM whose Id and Value are the remark text and whose
                // Title is the item's title.
                data.Add(new PickerM()
                {
                    Id = item.ProblemRemarks,
                    Value = item.ProblemRemarks,
                    Title = item.Title,
                });
            }
            RptRmarkList = new ObservableCollection<PickerM>(data);
        }
    }

    public override async Task<bool> Validate()
    {
        if (string.IsNullOrWhiteSpace(CurrentItem.Content))
        {
            await ShowHelper.Tips("Text is empty");
            return false;
        }
        return true;
    }

    public override async Task Normalize()
    {
        // The trim runs on a thread-pool task, and the method completes once Content has been
        // replaced.
        await Task.Run(() =>
        {
            CurrentItem.Content = CurrentItem.Content.Trim();
        });
    }

    /// <summary>
    /// The RelayCommand attribute generates AppendTextCommand; its parameter is the selected
    /// phrase, cast with "as string".
    /// </summary>
    [RelayCommand]
    public void AppendText(object tempSel)
    {
        if (tempSel != null)
        {
            var content = TextHelper.ClearHtmlAndEscapeCharacter(TextHelper.ConvertTextOutput(tempSel as string));
            // The search ignores case and treats null Content as empty; for example, with Content
            // "Please rework." the phrase "please rework." is not added again. No separator is
            // inserted between old text and new text.
            if ((CurrentItem.Content ?? "").IndexOf(content, StringComparison.OrdinalIgnoreCase) == -1)
            {
                CurrentItem.Content += content;
            }
        }
    }
}
