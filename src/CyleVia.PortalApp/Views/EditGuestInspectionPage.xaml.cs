/*
 * Builds the guest inspection edit page in code, registering converters and per-segment templates
 * as resources, then laying out a header, controls, a segment list and a submit button.
 */
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls.Shapes;
using VControl.Controls;
using CyleVia.PortalApp.Core.Views;
using CyleVia.PortalApp.Translations;
using CyleVia.PortalApp.ViewModels;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views;

public partial class EditGuestInspectionPage : ContentPageBase<EditGuestInspectionPageViewModel>
{
    /// <summary>
    /// Resources must be added before the selector is created, because it is given this page as its
    /// resource container.
    /// </summary>
    private void InitializeComponent()
    {
        MainPage = this;
        Shell.SetNavBarIsVisible(this, false);
        Shell.SetTabBarIsVisible(this, false);

        Resources.Add("EnumToBoolConverter", new EnumToBoolConverter());
        Resources.Add("InvertedBoolConverter", new InvertedBoolConverter());
        Resources.Add(  "InspectionSegmentCardViewPhone",
                        new ControlTemplate(() =>
                        {
                            var rootLayuot = new Grid()
                            {
                                Margin = new Thickness(15, 10, 15, 15),
                                RowDefinitions =    {
                                                        new RowDefinition(GridLength.Auto), //Title
                                                        new RowDefinition(GridLength.Auto),
                                                        new RowDefinition(GridLength.Auto) //content inside
                                                    }
                            };

                            leaveCommand = new Command<InspectionSegmentModel>(( InspectionSegmentModel model ) =>
                            {
                                _ = ViewModel?.ModifyInspectionSegmentCommand.ExecuteAsync(( null, model, EditInspectionSegmentAction.Remove ));
                            });

                            //Title
                            var titleLabel = new Label() { Style = (Style)Application.Current!.Resources["DetailsTitleLabelThird"] };
                            titleLabel.TextColor = Colors.Black;
                            titleLabel.FontSize = 24;
                            titleLabel.FontAttributes = FontAttributes.Bold;
                            titleLabel.SetBinding(Label.TextProperty, static (InspectionSegmentModel model) => model.InspectionSegmentName);

                            var gesture = new TapGestureRecognizer();
                            gesture.Tapped += TapGestureRecognizerTappedToActiveSegment;
                            titleLabel.GestureRecognizers.Add(gesture);

                            var svgCollapse = new SvgImage() { HeightRequest = 24, WidthRequest = 24 };
                            svgCollapse.SetBinding(SvgImage.ImageSourceProperty, static (InspectionSegmentModel model) => model.IsCollapsed, converter: new BoolToObjectConverter()
                            {
                                FalseObject = "chevron_down_icon",
                                TrueObject = "chevron_up_icon",
                            });

                            var collapseGesture = new TapGestureRecognizer();
                            collapseGesture.Tapped += TapGestureRecognizerTappedCollapse;
                            svgCollapse.GestureRecognizers.Add(collapseGesture);

                            var titleLayout = new Grid
                            {
                                VerticalOptions = LayoutOptions.Center,
                                Padding = new Thickness(40, 15),
                                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } },
                                ColumnSpacing = 5,
                            };

                            titleLayout.Children.Add(titleLabel);
                            titleLayout.Children.Add(svgCollapse);
                            Grid.SetColumn(svgCollapse, 1);

                            rootLayuot.Children.Add(titleLayout);
                            Grid.SetRow(titleLayout, 0);

                            // content inside
                            var contentLayout = new VerticalStackLayout
                            {
                                Spacing = 10,
                                Margin = new Thickness(10, 0, 10, 15),
                            };

                            contentLayout.Bind(IsVisibleProperty, static (InspectionSegmentModel model) => model.IsCollapsed, converter: new InvertedBoolConverter());
                            rootLayuot.Children.Add(contentLayout);
                            Grid.SetRow(contentLayout, 2);

                            LoadInspectionCategoryPartialViewInDataTemplate(contentLayout);
                            return rootLayuot;
                        }));

        Resources.Add(  "GeneralInfoForGuestSegment",
                        new DataTemplate(() =>
                        {
                            var mainLayout = new Grid
                            {
                                VerticalOptions = LayoutOptions.Center,
                                Padding = new Thickness(5),
                                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } },
                            };

                            var label = new Label()
                            {
                                FontSize = 16,
                                FontAttributes = FontAttributes.Bold,
                                VerticalOptions = LayoutOptions.Center
                            };

                            var imgExpand = new SvgImage() { Style = (Style)Application.Current!.Resources["IconSmall"] };

                            imgExpand.SetBinding(SvgImage.ImageSourceProperty, static (EditInspectionViewModel model) => model.IsExpanded, converter: new BoolToObjectConverter()
                            {
                                FalseObject = "expand",
                                TrueObject = "collapse",
                            });

                            mainLayout.Children.Add(label);
                            mainLayout.Children.Add(imgExpand);
                            Grid.SetColumn(imgExpand, 1);

                            label.Bind(VisualElement.ForegroundProperty, static (EditInspectionViewModel model) => model.IsRequesting, converter: (Application.Current!.Resources["Dark"] as BrushValueConverterSet)!.Create);

                            mainLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = CoordinatorCollapseSegmentCommand, CommandParameter = SegmentType.GeneralInfoForGuest });

                            return mainLayout;
                        }));

        Resources.Add("VendorInfoSegment", 
                        new DataTemplate(() =>
                        {
                            var mainLayout = new Grid
                            {
                                VerticalOptions = LayoutOptions.Center,
                                Padding = new Thickness(5),
                                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } },
                            };

                            var label = new Label()
                            {
                                FontSize = 16,
                                FontAttributes = FontAttributes.Bold,
                                VerticalOptions = LayoutOptions.Center
                            };

                            var imgExpand = new SvgImage() { Style = (Style)Application.Current!.Resources["IconSmall"] };

                            imgExpand.SetBinding(SvgImage.ImageSourceProperty, static (EditInspectionViewModel model) => model.IsExpanded, converter: new BoolToObjectConverter()
                            {
                                FalseObject = "expand",
                                TrueObject = "collapse",
                            });

                            mainLayout.Children.Add(label);
                            mainLayout.Children.Add(imgExpand);
                            Grid.SetColumn(imgExpand, 1);

                            label.Bind(VisualElement.ForegroundProperty, static (EditInspectionViewModel model) => model.IsRequesting, converter: (Application.Current!.Resources["Dark"] as BrushValueConverterSet)!.Create);

                            mainLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = CoordinatorCollapseSegmentCommand, CommandParameter = SegmentType.VendorInfo });

                            return mainLayout;
                        }));

        Resources.Add(  "ProductDetailSegment", 
                        new DataTemplate(() =>
                        {
                            var mainLayout = new Grid
                            {
                                VerticalOptions = LayoutOptions.Center,
                                Padding = new Thickness(5),
                                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } },
                            };

                            var label = new Label()
                            {
                                FontSize = 16,
                                FontAttributes = FontAttributes.Bold,
                                VerticalOptions = LayoutOptions.Center
                            };

                            var imgExpand = new SvgImage() { Style = (Style)Application.Current!.Resources["IconSmall"] };

                            imgExpand.SetBinding(SvgImage.ImageSourceProperty, static (EditInspectionViewModel model) => model.IsExpanded, converter: new BoolToObjectConverter()
                            {
                                FalseObject = "expand",
                                TrueObject = "collapse",
                            });

                            mainLayout.Children.Add(label);
                            mainLayout.Children.Add(imgExpand);
                            Grid.SetColumn(imgExpand, 1);

                            label.Bind(VisualElement.ForegroundProperty, static (EditInspectionViewModel model) => model.IsRequesting, converter: (Application.Current!.Resources["Dark"] as BrushValueConverterSet)!.Create);

                            mainLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = CoordinatorCollapseSegmentCommand, CommandParameter = SegmentType.ProductDetail });

                            return mainLayout;
                        }));

        Resources.Add(  "ProductAndAuditReqSegment", 
                        new DataTemplate(() =>
                        {
                            var mainLayout = new Grid
                            {
                                VerticalOptions = LayoutOptions.Center,
                                Padding = new Thickness(5),
                                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } },
                            };

                            var label = new Label()
                            {
                                FontSize = 16,
                                FontAttributes = FontAttributes.Bold,
                                VerticalOptions = LayoutOptions.Center
                            };

                            var imgExpand = new SvgImage() { Style = (Style)Application.Current!.Resources["IconSmall"] };

                            imgExpand.SetBinding(SvgImage.ImageSourceProperty, static (EditInspectionViewModel model) => model.IsExpanded, converter: new BoolToObjectConverter()
                            {
                                FalseObject = "expand",
                                TrueObject = "collapse",
                            });

                            mainLayout.Children.Add(label);
                            mainLayout.Children.Add(imgExpand);
                            Grid.SetColumn(imgExpand, 1);

                            label.Bind(VisualElement.ForegroundProperty, static (EditInspectionViewModel model) => model.IsRequesting, converter: (Application.Current!.Resources["Dark"] as BrushValueConverterSet)!.Create);

                            mainLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = CoordinatorCollapseSegmentCommand, CommandParameter = SegmentType.ProductAndAuditReq });

                            return mainLayout;
                        }));

        Resources.Add(  "FieldsToBeAuditedSegment", 
                        new DataTemplate(() =>
                        {
                            var mainLayout = new Grid
                            {
                                VerticalOptions = LayoutOptions.Center,
                                Padding = new Thickness(5),
                                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } },
                            };

                            var label = new Label()
                            {
                                FontSize = 16,
                                FontAttributes = FontAttributes.Bold,
                                VerticalOptions = LayoutOptions.Center
                            };

                            var imgExpand = new SvgImage() { Style = (Style)Application.Current!.Resources["IconSmall"] };

                            imgExpand.SetBinding(SvgImage.ImageSourceProperty, static (EditInspectionViewModel model) => model.IsExpanded, converter: new BoolToObjectConverter()
                            {
                                FalseObject = "expand",
                                TrueObject = "collapse",
                            });

                            mainLayout.Children.Add(label);
                            mainLayout.Children.Add(imgExpand);
                            Grid.SetColumn(imgExpand, 1);

                            label.Bind(VisualElement.ForegroundProperty, static (EditInspectionViewModel model) => model.IsRequesting, converter: (Application.Current!.Resources["Dark"] as BrushValueConverterSet)!.Create);

                            mainLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = CoordinatorCollapseSegmentCommand, CommandParameter = SegmentType.FieldsToBeAudited });

                            return mainLayout;
                        }));

        Resources.Add(  "SampleCollectionSegment", 
                        new DataTemplate(() =>
                        {
                            var mainLayout = new Grid
                            {
                                VerticalOptions = LayoutOptions.Center,
                                Padding = new Thickness(5),
                                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } },
                            };

                            var label = new Label()
                            {
                                FontSize = 16,
                                FontAttributes = FontAttributes.Bold,
                                VerticalOptions = LayoutOptions.Center
                            };
                            label.FlowDirection = FlowDirection.LeftToRight;
                            var imgExpand = new SvgImage() { Style = (Style)Application.Current!.Resources["IconSmall"] };

                            imgExpand.SetBinding(SvgImage.ImageSourceProperty, static (EditInspectionViewModel model) => model.IsExpanded, converter: new BoolToObjectConverter()
                            {
                                FalseObject = "expand",
                                TrueObject = "collapse",
                            });

                            mainLayout.Children.Add(label);
                            mainLayout.Children.Add(imgExpand);
                            Grid.SetColumn(imgExpand, 1);

                            label.Bind(VisualElement.ForegroundProperty, static (EditInspectionViewModel model) => model.IsRequesting, converter: (Application.Current!.Resources["Dark"] as BrushValueConverterSet)!.Create);

                            mainLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = CoordinatorCollapseSegmentCommand, CommandParameter = SegmentType.SampleCollection });

                            return mainLayout;
                        }));

        Resources.Add(  "OptionalSegment", 
                        new DataTemplate(() =>
                        {
                            var mainLayout = new Grid
                            {
                                VerticalOptions = LayoutOptions.Center,
                                Padding = new Thickness(5),
                                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } },
                            };

                            var label = new Label()
                            {
                                FontSize = 16,
                                FontAttributes = FontAttributes.Bold,
                                VerticalOptions = LayoutOptions.Center
                            };

                            var imgExpand = new SvgImage() { Style = (Style)Application.Current!.Resources["IconSmall"] };

                            imgExpand.SetBinding(SvgImage.ImageSourceProperty, static (EditInspectionViewModel model) => model.IsExpanded, converter: new BoolToObjectConverter()
                            {
                                FalseObject = "expand",
                                TrueObject = "collapse",
                            });

                            mainLayout.Children.Add(label);
                            mainLayout.Children.Add(imgExpand);
                            Grid.SetColumn(imgExpand, 1);

                            label.Bind(VisualElement.ForegroundProperty, static (EditInspectionViewModel model) => model.IsRequesting, converter: (Application.Current!.Resources["Dark"] as BrushValueConverterSet)!.Create);

                            mainLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = CoordinatorCollapseSegmentCommand, CommandParameter = SegmentType.Optional });

                            return mainLayout;
                        }));

        Resources.Add(  "CheckoutSegment", 
                        new DataTemplate(() =>
                        {
                            var mainLayout = new Grid
                            {
                                VerticalOptions = LayoutOptions.Center,
                                Padding = new Thickness(5),
                                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } },
                            };

                            var label = new Label()
                            {
                                FontSize = 16,
                                FontAttributes = FontAttributes.Bold,
                                VerticalOptions = LayoutOptions.Center
                            };

                            var imgExpand = new SvgImage() { Style = (Style)Application.Current!.Resources["IconSmall"] };

                            imgExpand.SetBinding(SvgImage.ImageSourceProperty, static (EditInspectionViewModel model) => model.IsExpanded, converter: new BoolToObjectConverter()
                            {
                                FalseObject = "expand",
                                TrueObject = "collapse",
                            });

                            mainLayout.Children.Add(label);
                            mainLayout.Children.Add(imgExpand);
                            Grid.SetColumn(imgExpand, 1);

                            label.Bind(VisualElement.ForegroundProperty, static (EditInspectionViewModel model) => model.IsRequesting, converter: (Application.Current!.Resources["Dark"] as BrushValueConverterSet)!.Create);

                            mainLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = CoordinatorCollapseSegmentCommand, CommandParameter = SegmentType.Checkout });

                            return mainLayout;
                        }));

        Resources.Add(  "DetailReportSegment", 
                        new DataTemplate(() =>
                        {
                            var mainLayout = new Grid
                            {
                                VerticalOptions = LayoutOptions.Center,
                                Padding = new Thickness(5),
                                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } },
                            };

                            var label = new Label()
                            {
                                FontSize = 16,
                                FontAttributes = FontAttributes.Bold,
                                VerticalOptions = LayoutOptions.Center
                            };

                            var imgExpand = new SvgImage() { Style = (Style)Application.Current!.Resources["IconSmall"] };

                            imgExpand.SetBinding(SvgImage.ImageSourceProperty, static (EditInspectionViewModel model) => model.IsExpanded, converter: new BoolToObjectConverter()
                            {
                                FalseObject = "expand",
                                TrueObject = "collapse",
                            });

                            mainLayout.Children.Add(label);
                            mainLayout.Children.Add(imgExpand);
                            Grid.SetColumn(imgExpand, 1);

                            label.Bind(VisualElement.ForegroundProperty, static (EditInspectionViewModel model) => model.IsRequesting, converter: (Application.Current!.Resources["Dark"] as BrushValueConverterSet)!.Create);

                            mainLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = CoordinatorCollapseSegmentCommand, CommandParameter = SegmentType.DetailReport });

                            return mainLayout;
                        }));

        Resources.Add("ProcessingLogSegment", 
                        new DataTemplate(() =>
                        {
                            var mainLayout = new Grid
                            {
                                VerticalOptions = LayoutOptions.Center,
                                Padding = new Thickness(5),
                                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } },
                            };

                            var label = new Label()
                            {
                                FontSize = 16,
                                FontAttributes = FontAttributes.Bold,
                                VerticalOptions = LayoutOptions.Center
                            };
                            label.Bind(Label.TextProperty, static (EditInspectionViewModel model) => model.TotalLogs, convert: (int totalLogs) => $"{MultiLanguage.Language.Words.ProcessingLog} ({totalLogs})");

                            var imgExpand = new SvgImage() { Style = (Style)Application.Current!.Resources["IconSmall"] };

                            imgExpand.SetBinding(SvgImage.ImageSourceProperty, static (EditInspectionViewModel model) => model.IsExpanded, converter: new BoolToObjectConverter()
                            {
                                FalseObject = "expand",
                                TrueObject = "collapse",
                            });

                            mainLayout.Children.Add(label);
                            mainLayout.Children.Add(imgExpand);
                            Grid.SetColumn(imgExpand, 1);

                            label.Bind(VisualElement.ForegroundProperty, static (EditInspectionViewModel model) => model.IsRequesting, converter: (Application.Current!.Resources["Dark"] as BrushValueConverterSet)!.Create);

                            mainLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = CoordinatorCollapseSegmentCommand, CommandParameter = SegmentType.ProcessingLog });

                            return mainLayout;
                        }));

        Resources.Add(  "RemarkSegment", 
                        new DataTemplate(() =>
                        {
                            var mainLayout = new Grid
                            {
                                VerticalOptions = LayoutOptions.Center,
                                Padding = new Thickness(5),
                                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } },
                            };

                            var label = new Label()
                            {
                                FontSize = 16,
                                FontAttributes = FontAttributes.Bold,
                                VerticalOptions = LayoutOptions.Center
                            };
                            label.Bind(Label.TextProperty, static (EditInspectionViewModel model) => model.IsAddedRemarks, convert: (bool isAddedRemark) => $"{MultiLanguage.Language.Words.RemarksSpecicIns} {(isAddedRemark? 1: 0)}/1");

                            var imgExpand = new SvgImage() { Style = (Style)Application.Current!.Resources["IconSmall"] };

                            imgExpand.SetBinding(SvgImage.ImageSourceProperty, static (EditInspectionViewModel model) => model.IsExpanded, converter: new BoolToObjectConverter()
                            {
                                FalseObject = "expand",
                                TrueObject = "collapse",
                            });

                            mainLayout.Children.Add(label);
                            mainLayout.Children.Add(imgExpand);
                            Grid.SetColumn(imgExpand, 1);

                            label.Bind(VisualElement.ForegroundProperty, static (EditInspectionViewModel model) => model.IsRequesting, converter: (Application.Current!.Resources["Dark"] as BrushValueConverterSet)!.Create);

                            mainLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = CoordinatorCollapseSegmentCommand, CommandParameter = SegmentType.Remark });

                            return mainLayout;
                        }));
        Resources.Add(  "SpecificInstructionSegment", 
                        new DataTemplate(() =>
                        {
                            var mainLayout = new Grid
                            {
                                VerticalOptions = LayoutOptions.Center,
                                Padding = new Thickness(5),
                                RowDefinitions = { new RowDefinition { Height = GridLength.Auto } },
                                ColumnDefinitions = { new ColumnDefinition { Width = GridLength.Star }, new ColumnDefinition { Width = GridLength.Auto } },
                            };

                            var label = new Label()
                            {
                                FontSize = 16,
                                FontAttributes = FontAttributes.Bold,
                                VerticalOptions = LayoutOptions.Center
                            };
                            label.Bind(Label.TextProperty, nameof(ViewModels.EditInspectionViewModel.UploadedSIPhotoPacks), converter: FuncConverter.Create((List<SelectedPhotoPack> packs) => $"{MultiLanguage.Language.Words.PhotosSpecicIns} {packs.Count}/5"));

                            var imgExpand = new SvgImage() { Style = (Style)Application.Current!.Resources["IconSmall"] };

                            imgExpand.SetBinding(SvgImage.ImageSourceProperty, static (EditInspectionViewModel model) => model.IsExpanded, converter: new BoolToObjectConverter()
                            {
                                FalseObject = "expand",
                                TrueObject = "collapse",
                            });

                            mainLayout.Children.Add(label);
                            mainLayout.Children.Add(imgExpand);
                            Grid.SetColumn(imgExpand, 1);

                            label.Bind(VisualElement.ForegroundProperty, static (EditInspectionViewModel model) => model.IsRequesting, converter: (Application.Current!.Resources["Dark"] as BrushValueConverterSet)!.Create);

                            mainLayout.GestureRecognizers.Add(new TapGestureRecognizer { Command = CoordinatorCollapseSegmentCommand, CommandParameter = SegmentType.SpecificInstruction });

                            return mainLayout;
                        }));

        InspectionSegmentDataTemplateSelector segmentTemplateSelector = new InspectionSegmentDataTemplateSelector();
        segmentTemplateSelector.ResourcesContainer = this;
        Resources.Add("InspectionSegmentDataTemplateSelector", segmentTemplateSelector);

        var rootGrid = new Grid();
        rootGrid.RowDefinitions = new RowDefinitionCollection 
            {
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Auto },
				new RowDefinition { Height = GridLength.Star },
                new RowDefinition { Height = GridLength.Auto }
            };

        var headerGrid = new Grid();
        Grid.SetRow(headerGrid, 0);

        var headerImage = new Image() { Source = ImageSource.FromFile("inspection_header"), HeightRequest = 193, Aspect = Aspect.AspectFill };
        headerGrid.Children.Add(headerImage);

        MainTopAppBar = new VTopAppBar();
		MainTopAppBar.HasMore = false;
        MainTopAppBar.SetBinding (VTopAppBar.IsBusyProperty, path: nameof(ViewModels.ContentPageModelView.IsBusy));
        MainTopAppBar.SetBinding (VTopAppBar.NavigationCommandProperty, path: nameof(ViewModels.ContentPageModelView.SubmitBack));
		MainTopAppBar.SinkingDistance = 100;
		MainTopAppBar.Background = Microsoft.Maui.Controls.Brush.Transparent;
		MainTopAppBar.TopAppBarStyle = VControl.Controls.VTopAppBarStyles.Default;

        var titleGrid = new Grid();
        titleGrid.RowDefinitions = new RowDefinitionCollection 
            {
				new RowDefinition { Height = GridLength.Star },
    			new RowDefinition { Height = GridLength.Auto }
			};

		titleGrid.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.End;
		titleGrid.HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand;
		titleGrid.AnchorX = 0;

        var pageTitleLabel = new Label();
		pageTitleLabel.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Center;
        pageTitleLabel.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, path: nameof(ViewModels.ContentPageModelView.Title));
		pageTitleLabel.FontSize = 22;
		titleGrid.Children.Add(pageTitleLabel);

        var refNoLabel = new Label();
		refNoLabel.SetValue(Microsoft.Maui.Controls.Grid.RowProperty, 1);
		refNoLabel.FontSize = 16;
		refNoLabel.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Center;
        var refNoSpan = new Span();
        refNoSpan.SetBinding(Microsoft.Maui.Controls.Span.TextProperty, path: nameof(ViewModels.EditGuestInspectionPageViewModel.RefNo));
        var refNoText = new FormattedString();
        refNoText.Spans.Add(refNoSpan);

        refNoLabel.FormattedText = refNoText;

		titleGrid.Children.Add(refNoLabel);

		MainTopAppBar.ContentSlot = titleGrid;

		headerGrid.Children.Add(MainTopAppBar);

        rootGrid.Children.Add(headerGrid);

        var segmentScrollView = new ScrollView();
        segmentScrollView.Margin = new Microsoft.Maui.Thickness(0, -100, 0, 0);
		segmentScrollView.SetValue(Microsoft.Maui.Controls.Grid.RowProperty, 2);
		segmentScrollView.Padding = new Microsoft.Maui.Thickness(20, 10, 20, 0);
        segmentScrollView.Scrolled += ScrollView_Scrolled;

        MainCollectionView = new VerticalStackLayout();
		MainCollectionView.Margin = new Microsoft.Maui.Thickness(0, 100, 0, 0);
        MainCollectionView.SetBinding(Microsoft.Maui.Controls.BindableLayout.ItemsSourceProperty, path: nameof(CyleVia.PortalApp.ViewModels.EditInspectionViewModel.InspectionSegments));
        MainCollectionView.SetValue(Microsoft.Maui.Controls.BindableLayout.ItemTemplateSelectorProperty, segmentTemplateSelector);
        segmentScrollView.Content = MainCollectionView;

		rootGrid.Children.Add(segmentScrollView);

        MainSearchBar = new Grid();
        MainSearchBar.SetValue(Microsoft.Maui.Controls.Grid.RowProperty, 1);

        var runningStatusLabel = new Label();
        runningStatusLabel.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, path: nameof(CyleVia.PortalApp.ViewModels.EditGuestInspectionPageViewModel.RunningStatusName));
		runningStatusLabel.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Center;
		runningStatusLabel.SetValue(Microsoft.Maui.Controls.VisualElement.StyleProperty, (Style)Application.Current!.Resources["DetailsTitleLabelThird"]);
		runningStatusLabel.TextType = Microsoft.Maui.TextType.Html;

		MainSearchBar.Children.Add(runningStatusLabel);

        var expandAllButton = new Button();
		expandAllButton.SetValue(Microsoft.Maui.Controls.Button.TextProperty, "Expand All");
        expandAllButton.SetBinding(Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, path: nameof(CyleVia.PortalApp.ViewModels.EditInspectionViewModel.IsCollapsedAll));
		expandAllButton.Background = Microsoft.Maui.Controls.Brush.Transparent;
		expandAllButton.SetValue(Microsoft.Maui.Controls.Button.TextColorProperty, (Color)Application.Current!.Resources["Primary"]);
		expandAllButton.SetValue(Microsoft.Maui.Controls.Grid.RowProperty, 1);
		expandAllButton.SetValue(Microsoft.Maui.Controls.View.HorizontalOptionsProperty, Microsoft.Maui.Controls.LayoutOptions.End);
        expandAllButton.SetBinding(Microsoft.Maui.Controls.Button.CommandProperty, path: nameof(CyleVia.PortalApp.ViewModels.EditGuestInspectionPageViewModel.ExpandAllCommand));

		MainSearchBar.Children.Add(expandAllButton);

        var collapseAllButton = new Button();
		collapseAllButton.SetValue(Microsoft.Maui.Controls.Button.TextProperty, "Collapse All");
        collapseAllButton.SetBinding(Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, path: nameof(CyleVia.PortalApp.ViewModels.EditInspectionViewModel.IsCollapsedAll), converter: (IValueConverter)Resources["InvertedBoolConverter"]);
		collapseAllButton.Background = Microsoft.Maui.Controls.Brush.Transparent;
		collapseAllButton.SetValue(Microsoft.Maui.Controls.Button.TextColorProperty, (Color)Application.Current!.Resources["Primary"]);
		collapseAllButton.SetValue(Microsoft.Maui.Controls.Grid.RowProperty, 1);
		collapseAllButton.SetValue(Microsoft.Maui.Controls.View.HorizontalOptionsProperty, Microsoft.Maui.Controls.LayoutOptions.End);
        collapseAllButton.SetBinding(Microsoft.Maui.Controls.Button.CommandProperty, path: nameof(CyleVia.PortalApp.ViewModels.EditInspectionViewModel.CollapseAllCommand));

		MainSearchBar.Children.Add(collapseAllButton);

		rootGrid.Children.Add(MainSearchBar);

        var submitGrid = new Grid();
		submitGrid.SetValue(Microsoft.Maui.Controls.View.MarginProperty, new Microsoft.Maui.Thickness(5, 5, 5, 20));
		submitGrid.SetValue(Microsoft.Maui.Controls.Layout.PaddingProperty, new Microsoft.Maui.Thickness(20, 10, 20, 0));
		submitGrid.SetValue(Microsoft.Maui.Controls.Grid.RowProperty, 3);
        submitGrid.SetBinding(Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, path: nameof(CyleVia.PortalApp.ViewModels.ContentPageModelView.IsBusy), converter: (IValueConverter)Resources["InvertedBoolConverter"]);

        var submitButton = new Button();
		submitButton.SetValue(Microsoft.Maui.Controls.Button.TextProperty, "Submit");
        submitButton.SetBinding(Microsoft.Maui.Controls.Button.CommandProperty, path: nameof(CyleVia.PortalApp.ViewModels.EditInspectionViewModel.SubmitCommand));
		submitButton.SetValue(Microsoft.Maui.Controls.Button.FontAttributesProperty, Microsoft.Maui.Controls.FontAttributes.Bold);

		submitGrid.Children.Add(submitButton);

		rootGrid.Children.Add(submitGrid);

        var busyIndicator = new ActivityIndicator();
		busyIndicator.SetValue(Microsoft.Maui.Controls.Grid.RowSpanProperty, 4);
		busyIndicator.SetBinding(Microsoft.Maui.Controls.ActivityIndicator.IsRunningProperty, path: nameof(CyleVia.PortalApp.ViewModels.ContentPageModelView.IsBusy));

		rootGrid.Children.Add(busyIndicator);

        this.SetValue(Microsoft.Maui.Controls.ContentPage.ContentProperty, rootGrid);
	}
}
