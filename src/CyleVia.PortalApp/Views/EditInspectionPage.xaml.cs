/*
 * Builds the inspection editing page entirely in code, with no XAML. It registers converters and
 * segment templates as page resources, then stacks a header, a status bar with expand and collapse
 * buttons, a scrolling segment list and Save, Submit or Re-Edit actions, all bound to view model
 * properties.
 */
using CommunityToolkit.Maui.Converters;
using CommunityToolkit.Maui.Core.Extensions;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using VControl.Controls;
using VControl.Converters;
using ContentPage = Microsoft.Maui.Controls.ContentPage;

namespace CyleVia.PortalApp.Views;

using System;
using Microsoft.Maui.Storage;
using CyleVia.PortalApp.Core.Services;
using CyleVia.PortalApp.Core.Views;
using CyleVia.PortalApp.ViewModels;
using CyleVia.PortalApp.Views.Base;


public partial class EditInspectionPage : ContentPageBase<EditInspectionPageViewModel>
{
    private EditInspectionPage MainPage;
    private VTopAppBar MainTopAppBar;
    private VerticalStackLayout MainCollectionView;
    private Grid MainSearchBar;

    public EditInspectionPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Hides the shell's navigation and tab bars, so the top app bar's navigation command, bound to
    /// SubmitBack, is this page's back control.
    /// </summary>
    private void InitializeComponent()
    {
        MainPage = this;

        Shell.SetNavBarIsVisible(this, false);
        Shell.SetTabBarIsVisible(this, false);

        var enumToBoolConverter = new EnumToBoolConverter();
        var invertedBoolConverter = new InvertedBoolConverter();
        var stringToInvisibleConverter = new StringToInvisibleConverter();

        Resources.Add("EnumToBoolConverter", enumToBoolConverter);
        Resources.Add("InvertedBoolConverter", invertedBoolConverter);
        Resources.Add("StringToInvisibleConverter", stringToInvisibleConverter);
        Resources.Add("InspectionSegmentCardViewPhone", new ControlTemplate(CreateInspectionSegmentCardViewPhone));
        Resources.Add("GeneralInfoSegment", new DataTemplate(CreateGeneralInfoSegment));
        Resources.Add("VendorInfoSegment", new DataTemplate(CreateVendorInfoSegment));
        Resources.Add("ProductDetailSegment", new DataTemplate(CreateProductDetailSegment));
        Resources.Add("ProductAndAuditReqSegment", new DataTemplate(CreateProductAndAuditReqSegment));
        Resources.Add("FieldsToBeAuditedSegment", new DataTemplate(CreateFieldsToBeAuditedSegment));
        Resources.Add("SampleCollectionSegment", new DataTemplate(CreateSampleCollectionSegment));
        Resources.Add("OptionalSegment", new DataTemplate(CreateOptionalSegment));
        Resources.Add("CheckoutSegment", new DataTemplate(CreateCheckoutSegment));
        Resources.Add("DetailReportSegment", new DataTemplate(CreateDetailReportSegment));
        Resources.Add("ProcessingLogSegment", new DataTemplate(CreateProcessingLogSegment));
        Resources.Add("RemarkSegment", new DataTemplate(CreateRemarkSegment));
        Resources.Add("SpecificInstructionSegment", new DataTemplate(CreateSpecificInstructionSegment));

        var segmentTemplateSelector = new InspectionSegmentDataTemplateSelector();
        segmentTemplateSelector.ResourcesContainer = this;
        Resources.Add("InspectionSegmentDataTemplateSelector", segmentTemplateSelector);

        var appResources = Application.Current!.Resources;

        var rootGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto)
            }
        };

        // Header with image and top app bar
        var headerGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Star)
            }
        };
        Grid.SetRow(headerGrid, 0);

        var headerImage = new Image
        {
            Source = ImageSource.FromFile("inspection_header"),
            HeightRequest = 193d,
            Aspect = Aspect.AspectFill
        };
        headerGrid.Children.Add(headerImage);

        var topAppBar = new VTopAppBar();
        MainTopAppBar = topAppBar;
        topAppBar.SetValue(VTopAppBar.HasMoreProperty, false);
        topAppBar.SetBinding(VTopAppBar.IsBusyProperty, new Binding("IsBusy"));
        topAppBar.SetBinding(VTopAppBar.NavigationCommandProperty, new Binding("SubmitBack"));
        topAppBar.SetValue(VTopAppBar.SinkingDistanceProperty, 100d);
        topAppBar.Background = Brush.Transparent;
        topAppBar.SetValue(VTopAppBar.TopAppBarStyleProperty, VTopAppBarStyles.Medium);

        var titleGrid = new Grid
        {
            RowDefinitions =
            {
                new RowDefinition(GridLength.Star),
                new RowDefinition(GridLength.Auto),
                new RowDefinition(GridLength.Auto)
            },
            VerticalOptions = LayoutOptions.End,
            HorizontalOptions = LayoutOptions.FillAndExpand,
            AnchorX = 0d
        };

        var titleLabel = new Label
        {
            VerticalOptions = LayoutOptions.Center,
            FontSize = 22d
        };
        titleLabel.SetBinding(Label.TextProperty, new Binding("Title"));
        titleGrid.Children.Add(titleLabel);

        var refNoBorder = new Border
        {
            StrokeThickness = 0d,
            Padding = new Thickness(5d),
            HorizontalOptions = LayoutOptions.Start,
            HeightRequest = 28d
        };
        Grid.SetRow(refNoBorder, 1);
        refNoBorder.SetBinding(VisualElement.IsVisibleProperty, new Binding("RefNo", converter: stringToInvisibleConverter));
        refNoBorder.SetValue(VisualElement.BackgroundProperty, appResources["White"]);

        var refNoGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(GridLength.Auto),
                new ColumnDefinition(GridLength.Star)
            },
            ColumnSpacing = 10d,
            HorizontalOptions = LayoutOptions.Center
        };

        var refNoIcon = new Label
        {
            VerticalOptions = LayoutOptions.Center,
            FontFamily = "FontAwesome-Solid",
            Text = "\uF3ED"
        };
        refNoGrid.Children.Add(refNoIcon);

        var refNoLabel = new Label
        {
            FontSize = 12d
        };
        Grid.SetColumn(refNoLabel, 1);
        Grid.SetRow(refNoLabel, 3);
        refNoLabel.SetBinding(Label.TextProperty, new Binding("RefNo"));
        refNoGrid.Children.Add(refNoLabel);

        refNoBorder.Content = refNoGrid;
        titleGrid.Children.Add(refNoBorder);

        var remarkLabel = new Label
        {
            FontSize = 12d,
            TextColor = Colors.Red
        };
        Grid.SetRow(remarkLabel, 2);
        remarkLabel.SetBinding(Label.TextProperty, new Binding("CanNotEditRemark"));
        titleGrid.Children.Add(remarkLabel);

        topAppBar.ContentSlot = titleGrid;
        headerGrid.Children.Add(topAppBar);
        rootGrid.Children.Add(headerGrid);

        // Inspection segments
        var scrollView = new ScrollView
        {
            Margin = new Thickness(0d, -100d, 0d, 0d),
            Padding = new Thickness(20d, 10d, 20d, 0d)
        };
        Grid.SetRow(scrollView, 2);
        scrollView.Scrolled += ScrollView_Scrolled;

        var segmentsLayout = new VerticalStackLayout
        {
            Margin = new Thickness(0d, 100d, 0d, 0d)
        };
        MainCollectionView = segmentsLayout;
        segmentsLayout.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("InspectionSegments"));
        BindableLayout.SetItemTemplateSelector(segmentsLayout, segmentTemplateSelector);

        scrollView.Content = segmentsLayout;
        rootGrid.Children.Add(scrollView);

        // Status and expand / collapse bar
        var searchBarGrid = new Grid();
        MainSearchBar = searchBarGrid;
        Grid.SetRow(searchBarGrid, 1);

        var statusLabel = new Label
        {
            VerticalOptions = LayoutOptions.Center,
            Style = (Style)appResources["DetailsTitleLabelThird"],
            TextType = TextType.Html
        };
        statusLabel.SetBinding(Label.TextProperty, new Binding("RunningStatusName"));
        searchBarGrid.Children.Add(statusLabel);

        var expandAllButton = new Button
        {
            Text = "Expand All",
            Background = Brush.Transparent,
            HorizontalOptions = LayoutOptions.End
        };
        expandAllButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCollapsedAll"));
        expandAllButton.SetValue(Button.TextColorProperty, appResources["Primary"]);
        Grid.SetRow(expandAllButton, 1);
        expandAllButton.SetBinding(Button.CommandProperty, new Binding("ExpandAllCommand"));
        searchBarGrid.Children.Add(expandAllButton);

        var collapseAllButton = new Button
        {
            Text = "Collapse All",
            Background = Brush.Transparent,
            HorizontalOptions = LayoutOptions.End
        };
        collapseAllButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsCollapsedAll", converter: invertedBoolConverter));
        collapseAllButton.SetValue(Button.TextColorProperty, appResources["Primary"]);
        Grid.SetRow(collapseAllButton, 1);
        collapseAllButton.SetBinding(Button.CommandProperty, new Binding("CollapseAllCommand"));
        searchBarGrid.Children.Add(collapseAllButton);

        rootGrid.Children.Add(searchBarGrid);

        // Action buttons
        var actionsGrid = new Grid
        {
            Padding = new Thickness(20d, 10d, 20d, 0d),
            Margin = new Thickness(5d, 5d, 5d, 20d)
        };
        Grid.SetRow(actionsGrid, 3);
        actionsGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBusy", converter: invertedBoolConverter));

        var editActionsGrid = new Grid
        {
            ColumnDefinitions =
            {
                new ColumnDefinition(new GridLength(1d, GridUnitType.Star)),
                new ColumnDefinition(new GridLength(1d, GridUnitType.Star))
            }
        };
        editActionsGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("InspectionSegmentState", converter: enumToBoolConverter, converterParameter: InspectionSegmentState.Edit));

        var saveButton = new Button
        {
            Text = "Save",
            Style = (Style)appResources["OutlinedButton"],
            Margin = new Thickness(0d, 0d, 20d, 0d),
            FontAttributes = FontAttributes.Bold
        };
        Grid.SetColumn(saveButton, 0);
        saveButton.SetBinding(Button.CommandProperty, new Binding("SaveCommand"));
        editActionsGrid.Children.Add(saveButton);

        var submitButton = new Button
        {
            Text = "Submit",
            Margin = new Thickness(20d, 0d, 0d, 0d),
            FontAttributes = FontAttributes.Bold
        };
        Grid.SetColumn(submitButton, 1);
        submitButton.SetBinding(Button.CommandProperty, new Binding("SubmitCommand"));
        editActionsGrid.Children.Add(submitButton);

        actionsGrid.Children.Add(editActionsGrid);

        var previewActionsGrid = new Grid();
        previewActionsGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("InspectionSegmentState", converter: enumToBoolConverter, converterParameter: InspectionSegmentState.PreView));

        var reEditButton = new Button
        {
            Text = "Re-Edit",
            FontAttributes = FontAttributes.Bold
        };
        reEditButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanReEdit"));
        reEditButton.SetBinding(Button.CommandProperty, new Binding("ReEditCommand"));
        previewActionsGrid.Children.Add(reEditButton);

        var inspectionAgainButton = new Button
        {
            Text = "Inspection Again",
            FontAttributes = FontAttributes.Bold
        };
        inspectionAgainButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanInspectionAgain"));
        inspectionAgainButton.SetBinding(Button.CommandProperty, new Binding("InspectionAgainCommand"));
        previewActionsGrid.Children.Add(inspectionAgainButton);

        actionsGrid.Children.Add(previewActionsGrid);
        rootGrid.Children.Add(actionsGrid);

        var activityIndicator = new ActivityIndicator();
        Grid.SetRowSpan(activityIndicator, 4);
        activityIndicator.SetBinding(ActivityIndicator.IsRunningProperty, new Binding("IsBusy"));
        rootGrid.Children.Add(activityIndicator);

        Content = rootGrid;
    }
}
