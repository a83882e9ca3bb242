/*
 * Loads the specific-instruction section of an inspection, and its attachments, into observable
 * lists for binding. LoadDetails picks the source from the inspection's service type. FA and SA
 * read instruction and weight rows from the "Root/SpecificInstruction" XML node. FAS reads text
 * rows from "Root/SpecialOtherComments". Any other type fills neither list. Attachments are then
 * fetched into a third list, and the download command looks entries up in that list by id.
 */
using System.Collections.ObjectModel;
using System.Data;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.Core.Services;

public partial class SpecificInstructionSegmentService : ProductSegmentService
{
    public SpecificInstructionSegmentService(INavigationService navigationService, IServiceProvider serviceProvider, InspectionSegmentServiceConfig config)
        : base(navigationService, serviceProvider, config)
    {

    }

    protected override async Task LoadDetails()
    {
        // FA and SA share the instruction-and-weight layout, and HasGenSpecificInstruction marks
        // that this layout was loaded.
        if (Insp.ServiceTypeId == (int)EnumServiceType.FA || Insp.ServiceTypeId == (int)EnumServiceType.SA)
        {
            HasGenSpecificInstruction = true;
            var columns = new List<DataColumn>
            {
                new("Instruction", typeof(string)),
                new("Weight", typeof(string)),
            };
            var instructionTable = XmlHelper.GetDataTable("Root/SpecificInstruction", columns);
            var inspSpecList = new List<OrderSpecialItemM>();
            foreach (DataRow dataRow in instructionTable.Rows)
            {
                // A DBNull or null cell becomes an empty string, so a row with no Weight shows ""
                // rather than null. WidthVisible is always the inverse of IsSedex.
                inspSpecList.Add(new OrderSpecialItemM
                {
                    Instruction = dataRow["Instruction"] == DBNull.Value || dataRow["Instruction"] == null || dataRow["Instruction"].ToString() == null ? "" : dataRow["Instruction"].ToString(),
                    Weight = dataRow["Weight"] == DBNull.Value || dataRow["Weight"] == null || dataRow["Weight"].ToString() == null ? "" : dataRow["Weight"].ToString(),
                    WidthVisible = !IsSedex,
                });
            }

            InspSpecList = new(inspSpecList);
            // HasNoSpecificInstruction is set only when a branch ran and yielded zero rows. A
            // service type outside FA, SA and FAS leaves it unchanged.
            if (inspSpecList.Count() == 0)
            {
                HasNoSpecificInstruction = true;
            }
        }
        else if (Insp.ServiceTypeId == (int)EnumServiceType.FAS)
        {
            // Only the FAS layout sets this flag, and it fills InspSpecialOtherList instead of
            // InspSpecList.
            HasFasSpecificInstruction = true;

            var columns = new List<DataColumn>
            {
                new("Text", typeof(string)),
            };
            var otherCommentsTable = XmlHelper.GetDataTable("Root/SpecialOtherComments", columns);
            var inspSpecList = new List<OrderSpecialOtherItemM>();
            foreach (DataRow dataRow in otherCommentsTable.Rows)
            {
                inspSpecList.Add(new OrderSpecialOtherItemM
                {
                    Text = dataRow["Text"] == DBNull.Value || dataRow["Text"] == null || dataRow["Text"].ToString() == null ? "" : dataRow["Text"].ToString(),
                });
            }

            InspSpecialOtherList = new(inspSpecList);
            if (inspSpecList.Count() == 0)
            {
                HasNoSpecificInstruction = true;
            }
        }

        // When creating a re-inspection, the referenced inspection's id is used instead of
        // this.Id, so the list shows that inspection's files. The second argument is passed as 8.
        var data = await _inspService.GetInspAttachList(IsCreatingReInspection ? Insp.ReferenceInspectionId.ToString() : this.Id, 8);
        if (data.Ok && data != null && data.Data != null)
        {
            // Each returned attachment is shown as fully uploaded, with text "100%" and progress
            // value 1. It keeps both a formatted size and the raw byte count.
            var tempList = new List<OrderProAttachM>();
            foreach (var item in data.Data)
            {
                tempList.Add(new OrderProAttachM
                {
                    Id = item.AttachId.ToString(),
                    Name = item.Title,
                    Path = item.PathAndName,
                    FileSize = TextHelper.ShowFileSize(item.FileSize),
                    UploadProgressText = "100%",
                    UploadProgressNum = 1,
                    FileSizeInt = item.FileSize,
                    FileType = item.FileType,
                    DownloadUrl = item.DownloadUrl
                });
            }
            // If the call fails or returns no data, InspSpecialAttachList keeps whatever value it
            // had before.
            InspSpecialAttachList = new(tempList);
        }
    }

    /// <summary>
    /// The generated command takes an attachment id and silently ignores ids that are not GUIDs.
    /// The user must confirm before the lookup and the download overload run.
    /// </summary>
    [RelayCommand]
    private async Task DownloadAttachAsync(string id)
    {
        if (id.IsGuid())
        {
            if (await Shell.Current.DisplayAlert("", "Are you sure to dowmload this item?", "Yes", "No"))
            {
                // FirstOrDefault yields null when the id is not in the list, and that null is
                // passed on to the overload as is.
                var curAttach = InspSpecialAttachList.FirstOrDefault(s => s.Id == id);
                await DownloadAttachAsync(curAttach);
            }
        }
    }

    public Command PopupSelVendor { get; set; }

    /// <summary>
    /// PopupLoading raises change notification by hand rather than through ObservableProperty. It
    /// notifies on every set, even when the value is unchanged.
    /// </summary>
    private bool _popupLoading = false;
    public bool PopupLoading
    {
        set
        {
            _popupLoading = value;
            OnPropertyChanged(nameof(PopupLoading));
        }
        get
        {
            return _popupLoading;
        }
    }

    /// <summary>
    /// These generated properties notify bound views when LoadDetails sets them. LoadDetails only
    /// ever sets them to true.
    /// </summary>
    [ObservableProperty]
    private bool _hasGenSpecificInstruction = false;
    [ObservableProperty]
    private bool _hasFasSpecificInstruction = false;
    [ObservableProperty]
    private bool _hasNoSpecificInstruction = false;

    [ObservableProperty]
    private ObservableCollection<OrderSpecialItemM> _inspSpecList;
    [ObservableProperty]
    private ObservableCollection<OrderSpecialOtherItemM> _inspSpecialOtherList;
    [ObservableProperty]
    private ObservableCollection<OrderProAttachM> _inspSpecialAttachList;
}
