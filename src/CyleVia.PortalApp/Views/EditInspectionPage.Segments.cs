/*
 * Builds in code the card template that the segment views use, plus a factory for each segment
 * view. Each Create…Segment method makes a segment view and gives it the
 * InspectionSegmentCardViewPhone ControlTemplate from the page resources, so that template must be
 * registered before any of them runs. The card's header and visibility bind to the segment service
 * that is the view's binding context. Scrolling drives the fold progress of the top app bar.
 */
using CommunityToolkit.Maui.Converters;
using CyleVia.PortalApp.Core.Services;
using CyleVia.PortalApp.Core.Views;

namespace CyleVia.PortalApp.Views;

/// <summary>
/// The segment card and the segment views the page's DataTemplates create.
/// </summary>
public partial class EditInspectionPage
{
    /// <summary>
    /// A card: the segment title with a fold toggle, then the segment view itself, shown while
    /// the segment is expanded. Its BindingContext is the segment service.
    /// </summary>
    private object CreateInspectionSegmentCardViewPhone()
    {
        var title = new Label { FontSize = 18d, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center };
        title.SetBinding(Label.TextProperty, new Binding("InspectionSegment.Title"));

        var toggle = new Label { FontSize = 18d, VerticalOptions = LayoutOptions.Center, Padding = new Thickness(10d, 0d) };
        // Shows an up triangle while expanded and a down triangle while folded.
        toggle.SetBinding(Label.TextProperty, new Binding(nameof(IInspectionSegmentService.IsExpanded), converter: new BoolToObjectConverter { TrueObject = "\u25B2", FalseObject = "\u25BC" }));

        var header = new Grid
        {
            ColumnDefinitions = { new ColumnDefinition(GridLength.Star), new ColumnDefinition(GridLength.Auto) },
            Padding = new Thickness(0d, 10d)
        };
        header.Add(title);
        header.Add(toggle, 1);
        var tap = new TapGestureRecognizer();
        // Reads the binding context that the header inherits from the card and flips IsExpanded;
        // the toggle label and the content follow through their bindings.
        tap.Tapped += (sender, e) =>
        {
            if ((sender as BindableObject)?.BindingContext is IInspectionSegmentService segment)
            {
                segment.IsExpanded = !segment.IsExpanded;
            }
        };
        header.GestureRecognizers.Add(tap);

        // Marks where the segment view's own content goes inside the template.
        var content = new ContentPresenter();
        content.SetBinding(IsVisibleProperty, new Binding(nameof(IInspectionSegmentService.IsExpanded)));

        var card = new VerticalStackLayout { Margin = new Thickness(0d, 0d, 0d, 15d) };
        // IsShow hides the whole card, header included, while IsExpanded hides only the content.
        card.SetBinding(IsVisibleProperty, new Binding(nameof(IInspectionSegmentService.IsShow)));
        card.Add(header);
        card.Add(content);
        return card;
    }

    private View Card(ContentView segmentView)
    {
        // Throws if the resource key is missing or does not hold a ControlTemplate.
        segmentView.ControlTemplate = (ControlTemplate)Resources["InspectionSegmentCardViewPhone"];
        return segmentView;
    }

    private object CreateGeneralInfoSegment() => Card(new GeneralInfoSegmentView());
    private object CreateVendorInfoSegment() => Card(new VendorInfoSegmentView());
    private object CreateProductDetailSegment() => Card(new ProductDetailSegmentView());
    private object CreateProductAndAuditReqSegment() => Card(new ProductAndAuditReqSegmentView());
    private object CreateFieldsToBeAuditedSegment() => Card(new FieldsToBeAuditedSegmentView());
    private object CreateSampleCollectionSegment() => Card(new SampleCollectionSegmentView());
    private object CreateOptionalSegment() => Card(new OptionalSegmentView());
    private object CreateCheckoutSegment() => Card(new CheckoutSegmentView());
    private object CreateDetailReportSegment() => Card(new DetailReportSegmentView());
    private object CreateProcessingLogSegment() => Card(new ProcessingLogSegmentView());
    private object CreateRemarkSegment() => Card(new RemarkSegmentView());
    private object CreateSpecificInstructionSegment() => Card(new SpecificInstructionSegmentView());

    /// <summary>
    /// Scrolling the first 65 units folds the header: Progress runs from 0 to 1.
    /// </summary>
    private void ScrollView_Scrolled(object sender, ScrolledEventArgs e)
    {
        // Example: a ScrollY of 30 gives a Progress of 30/65, about 0.46, and any ScrollY of 65 or
        // more gives 1. A negative ScrollY from overscroll passes through and gives a negative
        // Progress.
        var totalscrollvalue = Math.Min(65, e.ScrollY);
        MainTopAppBar.Progress = totalscrollvalue / 65;
    }
}
