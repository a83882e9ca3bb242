namespace CyleVia.PortalApp.Core.Services
{
    /// <summary>
    /// The names a segment card binds: its heading and whether its content is folded away.
    /// </summary>
    public abstract partial class InspectionSegmentService
    {
        public string InspectionSegmentName => Title;

        public bool IsCollapsed
        {
            get => !IsExpanded;
            set => IsExpanded = !value;
        }

        partial void OnTitleChanged(string value) => OnPropertyChanged(nameof(InspectionSegmentName));

        partial void OnIsExpandedChanged(bool value) => OnPropertyChanged(nameof(IsCollapsed));
    }
}
