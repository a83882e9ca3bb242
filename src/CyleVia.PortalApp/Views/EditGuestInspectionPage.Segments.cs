global using InspectionSegmentModel = CyleVia.PortalApp.Core.Services.InspectionSegmentService;

using System.Windows.Input;
using VControl.Controls;
using CyleVia.PortalApp.Core.Services;
using CyleVia.PortalApp.Core.Views;
using CyleVia.PortalApp.ViewModels;

namespace CyleVia.PortalApp.Views;

/// <summary>
/// The other half of the code-built guest booking page: its fields, the handlers of the segment
/// cards and the segment views shown in them.
/// </summary>
public partial class EditGuestInspectionPage
{
    private EditGuestInspectionPage MainPage;
    private VTopAppBar MainTopAppBar;
    private VerticalStackLayout MainCollectionView;
    private Grid MainSearchBar;
    private Command<InspectionSegmentModel> leaveCommand;

    /// <summary>
    /// Folds or unfolds the segment of the given SegmentType.
    /// </summary>
    private ICommand CoordinatorCollapseSegmentCommand { get; }

    public EditGuestInspectionPage()
    {
        CoordinatorCollapseSegmentCommand = new Command<SegmentType>(type =>
        {
            var segment = ViewModel.InspectionSegments?.FirstOrDefault(s => s.InspectionSegment?.Type == $"{type}Segment");
            if (segment != null)
            {
                segment.IsExpanded = !segment.IsExpanded;
            }
        });
        InitializeComponent();
        PutSegmentsInCards();
    }

    /// <summary>
    /// Each segment DataTemplate gives a header row bound to the view model; it is shown in the
    /// segment card above the segment's own view, which binds the segment service.
    /// </summary>
    private void PutSegmentsInCards()
    {
        var card = (ControlTemplate)Resources["InspectionSegmentCardViewPhone"];
        foreach (var (key, createSegmentView) in SegmentViews)
        {
            if (Resources.TryGetValue(key, out var value) && value is DataTemplate header)
            {
                Resources[key] = new DataTemplate(() =>
                {
                    var headerView = (View)header.CreateContent();
                    headerView.BindingContext = ViewModel;
                    return new ContentView
                    {
                        ControlTemplate = card,
                        Content = new VerticalStackLayout { headerView, createSegmentView() }
                    };
                });
            }
        }
    }

    private static readonly Dictionary<string, Func<View>> SegmentViews = new()
    {
        ["GeneralInfoForGuestSegment"] = () => new GeneralInfoForGuestSegmentView(),
        ["VendorInfoSegment"] = () => new VendorInfoSegmentView(),
        ["ProductDetailSegment"] = () => new ProductDetailSegmentView(),
        ["ProductAndAuditReqSegment"] = () => new ProductAndAuditReqSegmentView(),
        ["FieldsToBeAuditedSegment"] = () => new FieldsToBeAuditedSegmentView(),
        ["SampleCollectionSegment"] = () => new SampleCollectionSegmentView(),
        ["OptionalSegment"] = () => new OptionalSegmentView(),
        ["CheckoutSegment"] = () => new CheckoutSegmentView(),
        ["DetailReportSegment"] = () => new DetailReportSegmentView(),
        ["ProcessingLogSegment"] = () => new ProcessingLogSegmentView(),
        ["RemarkSegment"] = () => new RemarkSegmentView(),
        ["SpecificInstructionSegment"] = () => new SpecificInstructionSegmentView(),
    };

    /// <summary>
    /// Slots the card's segment view into its content layout.
    /// </summary>
    private void LoadInspectionCategoryPartialViewInDataTemplate(Layout layout)
    {
        layout.Add(new ContentPresenter());
    }

    /// <summary>
    /// Tapping a card's title opens the card.
    /// </summary>
    private void TapGestureRecognizerTappedToActiveSegment(object sender, TappedEventArgs e)
    {
        if ((sender as BindableObject)?.BindingContext is InspectionSegmentModel segment)
        {
            segment.IsCollapsed = false;
        }
    }

    /// <summary>
    /// Tapping a card's chevron folds or unfolds the card.
    /// </summary>
    private void TapGestureRecognizerTappedCollapse(object sender, TappedEventArgs e)
    {
        if ((sender as BindableObject)?.BindingContext is InspectionSegmentModel segment)
        {
            segment.IsCollapsed = !segment.IsCollapsed;
        }
    }

    /// <summary>
    /// Scrolling the first 65 units folds the header: Progress runs from 0 to 1.
    /// </summary>
    private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
    {
        var totalscrollvalue = Math.Min(65, e.ScrollY);
        MainTopAppBar.Progress = totalscrollvalue / 65;
    }
}
