using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using CyleVia.PortalApp.Core.Services;

namespace CyleVia.PortalApp.ViewModels
{
    /// <summary>
    /// What EditGuestInspectionPage binds on any page view model: busy state, back and title.
    /// </summary>
    public interface ContentPageModelView
    {
        bool IsBusy { get; }
        Command SubmitBack { get; }
        string Title { get; }
    }

    /// <summary>
    /// What EditGuestInspectionPage binds on its booking view model.
    /// </summary>
    public interface EditInspectionViewModel : ContentPageModelView
    {
        bool IsExpanded { get; }
        bool IsRequesting { get; }
        int TotalLogs { get; }
        bool IsAddedRemarks { get; }
        List<SelectedPhotoPack> UploadedSIPhotoPacks { get; }
        ObservableCollection<IInspectionSegmentService> InspectionSegments { get; }
        bool IsCollapsedAll { get; }
        IRelayCommand CollapseAllCommand { get; }
        Command SubmitCommand { get; }
    }

    /// <summary>
    /// The segments of a booking, by the Type key without its "Segment" suffix.
    /// </summary>
    public enum SegmentType
    {
        GeneralInfoForGuest,
        VendorInfo,
        ProductDetail,
        ProductAndAuditReq,
        FieldsToBeAudited,
        SampleCollection,
        Optional,
        Checkout,
        DetailReport,
        ProcessingLog,
        Remark,
        SpecificInstruction
    }

    public enum EditInspectionSegmentAction
    {
        Remove
    }

    /// <summary>
    /// Photos attached to the specific instructions; the guest booking uploads none.
    /// </summary>
    public class SelectedPhotoPack
    {
        public string Name { get; set; }
        public string Path { get; set; }
    }

    public partial class EditGuestInspectionPageViewModel : EditInspectionViewModel
    {
        /// <summary>
        /// True while any segment is open.
        /// </summary>
        public bool IsExpanded => !IsCollapsedAll;

        public bool IsRequesting => IsBusy;

        public int TotalLogs => InspectionSegments?.OfType<ProcessingLogSegmentService>().FirstOrDefault()?.ProBarList?.Count ?? 0;

        public bool IsAddedRemarks => InspectionSegments?.Any(s => s.InspectionSegment?.Type == "RemarkSegment") == true;

        public List<SelectedPhotoPack> UploadedSIPhotoPacks { get; } = new();

        /// <summary>
        /// Removes a segment from the form; the first item of the request is not used.
        /// </summary>
        [RelayCommand]
        private Task ModifyInspectionSegment((object, InspectionSegmentService, EditInspectionSegmentAction) request)
        {
            var (_, segment, action) = request;
            if (action == EditInspectionSegmentAction.Remove && segment != null)
            {
                RemoveSegment.Execute(segment);
                segment.Dispose();
                OnPropertyChanged(nameof(IsCollapsedAll));
            }

            return Task.CompletedTask;
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            switch (e.PropertyName)
            {
                case nameof(IsCollapsedAll):
                    base.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsExpanded)));
                    break;
                case nameof(IsBusy):
                    base.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsRequesting)));
                    break;
                case nameof(InspectionSegments):
                    base.OnPropertyChanged(new PropertyChangedEventArgs(nameof(TotalLogs)));
                    base.OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsAddedRemarks)));
                    break;
            }
        }
    }
}
