/*
 * Builds a profile form as the page content: a top bar in an Auto row, then a scrolling bordered
 * stack of labelled inputs and a Save button. Inputs bind by path, mostly two-way, to names such
 * as ContactName and SaveCommand.
 */
namespace CyleVia.PortalApp.Views.Users {
    
    
    /// <summary>
    /// ProfilePage
    /// </summary>
    [global::Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Views\\Users\\ProfilePage.xaml")]
    public class ProfilePage : global::CyleVia.PortalApp.Views.Base.ContentPageBase<global::CyleVia.PortalApp.ViewModels.Users.ProfileVm> {
        
        /// <summary>
        /// Assigned to the top bar while InitializeComponent runs.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        private global::VControl.Controls.VTopAppBar MainTopAppBar;
        
        public ProfilePage(global::CyleVia.PortalApp.ViewModels.Users.ProfileVm viewModel) : base(viewModel) {
            // The page has no content until this call completes.
            InitializeComponent();
        }
        
        /// <summary>
        /// Red asterisk spans mark the required fields. Shell's own navigation and tab bars are
        /// hidden.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Maui.Controls.SourceGen", "1.0.0.0")]
        [global::System.Diagnostics.CodeAnalysis.MemberNotNullAttribute("MainTopAppBar")]
        private void InitializeComponent() {
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_1 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_2 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::VControl.Controls.VTopAppBar __BindableObject_1 = new global::VControl.Controls.VTopAppBar();
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __StaticResourceExtension_1 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __StaticResourceExtension_2 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
            global::Microsoft.Maui.Controls.Span __BindableObject_3 = new global::Microsoft.Maui.Controls.Span();
            global::Microsoft.Maui.Controls.Span __BindableObject_5 = new global::Microsoft.Maui.Controls.Span();
            global::Microsoft.Maui.Controls.FormattedString __BindableObject_7 = new global::Microsoft.Maui.Controls.FormattedString();
            global::Microsoft.Maui.Controls.Label __BindableObject_2 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_3 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::VControl.Controls.VValidatingEntry __BindableObject_9 = new global::VControl.Controls.VValidatingEntry();
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __StaticResourceExtension_3 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
            global::Microsoft.Maui.Controls.Span __BindableObject_11 = new global::Microsoft.Maui.Controls.Span();
            global::Microsoft.Maui.Controls.Span __BindableObject_13 = new global::Microsoft.Maui.Controls.Span();
            global::Microsoft.Maui.Controls.FormattedString __BindableObject_15 = new global::Microsoft.Maui.Controls.FormattedString();
            global::Microsoft.Maui.Controls.Label __BindableObject_4 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_4 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_5 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_6 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::VControl.Controls.VValidatingPicker __BindableObject_17 = new global::VControl.Controls.VValidatingPicker();
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __StaticResourceExtension_4 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
            global::Microsoft.Maui.Controls.Span __BindableObject_19 = new global::Microsoft.Maui.Controls.Span();
            global::Microsoft.Maui.Controls.Span __BindableObject_21 = new global::Microsoft.Maui.Controls.Span();
            global::Microsoft.Maui.Controls.FormattedString __BindableObject_23 = new global::Microsoft.Maui.Controls.FormattedString();
            global::Microsoft.Maui.Controls.Label __BindableObject_6 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_7 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::VControl.Controls.VValidatingEntry __BindableObject_25 = new global::VControl.Controls.VValidatingEntry();
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __StaticResourceExtension_5 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
            global::Microsoft.Maui.Controls.Label __BindableObject_27 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_8 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::VControl.Controls.VValidatingEntry __BindableObject_29 = new global::VControl.Controls.VValidatingEntry();
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __StaticResourceExtension_6 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
            global::Microsoft.Maui.Controls.Label __BindableObject_31 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_9 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::VControl.Controls.VEntry __BindableObject_33 = new global::VControl.Controls.VEntry();
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __StaticResourceExtension_7 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
            global::Microsoft.Maui.Controls.Span __BindableObject_35 = new global::Microsoft.Maui.Controls.Span();
            global::Microsoft.Maui.Controls.Span __BindableObject_37 = new global::Microsoft.Maui.Controls.Span();
            global::Microsoft.Maui.Controls.FormattedString __BindableObject_39 = new global::Microsoft.Maui.Controls.FormattedString();
            global::Microsoft.Maui.Controls.Label __BindableObject_36 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_10 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::VControl.Controls.VValidatingEntry __BindableObject_41 = new global::VControl.Controls.VValidatingEntry();
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __StaticResourceExtension_8 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
            global::Microsoft.Maui.Controls.Label __BindableObject_43 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_11 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::VControl.Controls.VEntry __BindableObject_45 = new global::VControl.Controls.VEntry();
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __StaticResourceExtension_9 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
            global::Microsoft.Maui.Controls.Label __BindableObject_47 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_12 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::VControl.Controls.VEntry __BindableObject_49 = new global::VControl.Controls.VEntry();
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __StaticResourceExtension_10 = new global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension();
            global::Microsoft.Maui.Controls.Label __BindableObject_57 = new global::Microsoft.Maui.Controls.Label();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_14 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::VControl.Controls.VEntry __BindableObject_59 = new global::VControl.Controls.VEntry();
            global::Microsoft.Maui.Controls.Xaml.BindingExtension __BindingExtension_13 = new global::Microsoft.Maui.Controls.Xaml.BindingExtension();
            global::Microsoft.Maui.Controls.Button __BindableObject_51 = new global::Microsoft.Maui.Controls.Button();
            global::Microsoft.Maui.Controls.VerticalStackLayout __BindableObject_52 = new global::Microsoft.Maui.Controls.VerticalStackLayout();
            global::Microsoft.Maui.Controls.Border __BindableObject_53 = new global::Microsoft.Maui.Controls.Border();
            global::Microsoft.Maui.Controls.ScrollView __BindableObject_54 = new global::Microsoft.Maui.Controls.ScrollView();
            global::Microsoft.Maui.Controls.Grid __BindableObject_55 = new global::Microsoft.Maui.Controls.Grid();
            global::CyleVia.PortalApp.Views.Users.ProfilePage __BindableObject_56;
            global::Microsoft.Maui.Controls.Internals.INameScope __nameScope = global::Microsoft.Maui.Controls.Internals.NameScope.GetNameScope(__BindableObject_56 = this);
            if ((__nameScope == null)) {
                __nameScope = new global::Microsoft.Maui.Controls.Internals.NameScope();
            }
            global::Microsoft.Maui.Controls.Internals.NameScope.SetNameScope(__BindableObject_56, __nameScope);
            __BindableObject_55.transientNamescope = __nameScope;
            __BindableObject_1.transientNamescope = __nameScope;
            __nameScope.RegisterName("MainTopAppBar", __BindableObject_1);
            if ((__BindableObject_1.StyleId == null)) {
                __BindableObject_1.StyleId = "MainTopAppBar";
            }
            __BindableObject_54.transientNamescope = __nameScope;
            __BindableObject_53.transientNamescope = __nameScope;
            __BindableObject_52.transientNamescope = __nameScope;
            __BindableObject_2.transientNamescope = __nameScope;
            __BindableObject_7.transientNamescope = __nameScope;
            __BindableObject_3.transientNamescope = __nameScope;
            __BindableObject_5.transientNamescope = __nameScope;
            __BindableObject_9.transientNamescope = __nameScope;
            __BindableObject_4.transientNamescope = __nameScope;
            __BindableObject_15.transientNamescope = __nameScope;
            __BindableObject_11.transientNamescope = __nameScope;
            __BindableObject_13.transientNamescope = __nameScope;
            __BindableObject_17.transientNamescope = __nameScope;
            __BindableObject_6.transientNamescope = __nameScope;
            __BindableObject_23.transientNamescope = __nameScope;
            __BindableObject_19.transientNamescope = __nameScope;
            __BindableObject_21.transientNamescope = __nameScope;
            __BindableObject_25.transientNamescope = __nameScope;
            __BindableObject_27.transientNamescope = __nameScope;
            __BindableObject_29.transientNamescope = __nameScope;
            __BindableObject_31.transientNamescope = __nameScope;
            __BindableObject_33.transientNamescope = __nameScope;
            __BindableObject_36.transientNamescope = __nameScope;
            __BindableObject_39.transientNamescope = __nameScope;
            __BindableObject_37.transientNamescope = __nameScope;
            __BindableObject_35.transientNamescope = __nameScope;
            __BindableObject_41.transientNamescope = __nameScope;
            __BindableObject_43.transientNamescope = __nameScope;
            __BindableObject_45.transientNamescope = __nameScope;
            __BindableObject_47.transientNamescope = __nameScope;
            __BindableObject_49.transientNamescope = __nameScope;
            __BindableObject_57.transientNamescope = __nameScope;
            __BindableObject_59.transientNamescope = __nameScope;
            __BindableObject_51.transientNamescope = __nameScope;
            this.MainTopAppBar = __BindableObject_1;
            __BindableObject_56.SetValue(global::Microsoft.Maui.Controls.Shell.NavBarIsVisibleProperty, false);
            __BindableObject_56.SetValue(global::Microsoft.Maui.Controls.Shell.TabBarIsVisibleProperty, false);
            __BindableObject_55.SetValue(global::Microsoft.Maui.Controls.Grid.RowDefinitionsProperty, new global::Microsoft.Maui.Controls.RowDefinitionCollection(new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Auto), new global::Microsoft.Maui.Controls.RowDefinition(global::Microsoft.Maui.GridLength.Star)));
            __BindableObject_1.SetValue(global::VControl.Controls.VTopAppBar.HasMoreProperty, false);
            __BindableObject_1.SetValue(global::VControl.Controls.VTopAppBar.TitleTextProperty, "Profile");
            __BindingExtension_1.Path = "IsBusy";
            global::Microsoft.Maui.Controls.BindingBase __BindingBase_1 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)(__BindingExtension_1)).ProvideValue(null);
            __BindableObject_1.SetBinding(global::VControl.Controls.VTopAppBar.IsBusyProperty, __BindingBase_1);
            __BindingExtension_2.Path = "BackCommand";
            global::Microsoft.Maui.Controls.BindingBase __BindingBase_2 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)(__BindingExtension_2)).ProvideValue(null);
            __BindableObject_1.SetBinding(global::VControl.Controls.VTopAppBar.NavigationCommandProperty, __BindingBase_2);
            __BindableObject_1.SetValue(global::VControl.Controls.VTopAppBar.TopAppBarStyleProperty, global::VControl.Controls.VTopAppBarStyles.Close);
            __BindableObject_55.Children.Add(__BindableObject_1);
            __BindableObject_54.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 1);
            __BindableObject_53.SetValue(global::Microsoft.Maui.Controls.Grid.RowProperty, 1);
            __StaticResourceExtension_1.Key = "ItemDetailsBorder";
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __ValueProvider_1 = __StaticResourceExtension_1;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __serviceProvider_1 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_1 = __serviceProvider_1;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __ReferenceProvider_1 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[4] {
                        __BindableObject_53,
                        __BindableObject_54,
                        __BindableObject_55,
                        __BindableObject_56}, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[5] {
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope}, false);
            object __Value_1 = __ReferenceProvider_1;
            __IServiceProvider_1.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __ReferenceProvider_1);
            __serviceProvider_1.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __Value_1);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_2 = __serviceProvider_1;
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __XmlNamespaceResolver_1 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __XmlNamespaceResolver_1.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __XmlNamespaceResolver_1.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __XmlNamespaceResolver_1.Add("vm", "clr-namespace:CyleVia.PortalApp.ViewModels.Users");
            __XmlNamespaceResolver_1.Add("viewBase", "clr-namespace:CyleVia.PortalApp.Views.Base");
            __XmlNamespaceResolver_1.Add("mct", "http://schemas.microsoft.com/dotnet/2022/maui/toolkit");
            __XmlNamespaceResolver_1.Add("control", "clr-namespace:VControl.Controls;assembly=VControl");
            __IServiceProvider_2.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver), new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__XmlNamespaceResolver_1, typeof(global::CyleVia.PortalApp.Views.Users.ProfilePage).Assembly));
            __serviceProvider_1.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(21, 22)));
            object __v1 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)(__ValueProvider_1)).ProvideValue(__serviceProvider_1);
            __BindableObject_53.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, (((__v1 == null) 
                            || (typeof(global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__v1.GetType()) == false)) 
                        ? __v1 : __v1));
            __BindableObject_53.SetValue(global::Microsoft.Maui.Controls.Border.PaddingProperty, new global::Microsoft.Maui.Thickness(25D));
            __StaticResourceExtension_2.Key = "ItemDetailsLabel";
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __ValueProvider_2 = __StaticResourceExtension_2;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __serviceProvider_2 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_3 = __serviceProvider_2;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __ReferenceProvider_2 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[6] {
                        __BindableObject_2,
                        __BindableObject_52,
                        __BindableObject_53,
                        __BindableObject_54,
                        __BindableObject_55,
                        __BindableObject_56}, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[7] {
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope}, false);
            object __Value_2 = __ReferenceProvider_2;
            __IServiceProvider_3.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __ReferenceProvider_2);
            __serviceProvider_2.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __Value_2);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_4 = __serviceProvider_2;
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __XmlNamespaceResolver_2 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __XmlNamespaceResolver_2.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __XmlNamespaceResolver_2.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __XmlNamespaceResolver_2.Add("vm", "clr-namespace:CyleVia.PortalApp.ViewModels.Users");
            __XmlNamespaceResolver_2.Add("viewBase", "clr-namespace:CyleVia.PortalApp.Views.Base");
            __XmlNamespaceResolver_2.Add("mct", "http://schemas.microsoft.com/dotnet/2022/maui/toolkit");
            __XmlNamespaceResolver_2.Add("control", "clr-namespace:VControl.Controls;assembly=VControl");
            __IServiceProvider_4.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver), new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__XmlNamespaceResolver_2, typeof(global::CyleVia.PortalApp.Views.Users.ProfilePage).Assembly));
            __serviceProvider_2.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(24, 28)));
            object __v2 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)(__ValueProvider_2)).ProvideValue(__serviceProvider_2);
            __BindableObject_2.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, (((__v2 == null) 
                            || (typeof(global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__v2.GetType()) == false)) 
                        ? __v2 : __v2));
            __BindableObject_3.SetValue(global::Microsoft.Maui.Controls.Span.TextProperty, "Contact Name");
            __BindableObject_7.Spans.Add(__BindableObject_3);
            __BindableObject_5.SetValue(global::Microsoft.Maui.Controls.Span.TextProperty, "*");
            __BindableObject_5.SetValue(global::Microsoft.Maui.Controls.Span.TextColorProperty, global::Microsoft.Maui.Graphics.Colors.Red);
            __BindableObject_7.Spans.Add(__BindableObject_5);
            __BindableObject_2.SetValue(global::Microsoft.Maui.Controls.Label.FormattedTextProperty, __BindableObject_7);
            __BindableObject_52.Children.Add(__BindableObject_2);
            __BindingExtension_3.Mode = global::Microsoft.Maui.Controls.BindingMode.TwoWay;
            __BindingExtension_3.Path = "ContactName";
            global::Microsoft.Maui.Controls.BindingBase __BindingBase_3 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)(__BindingExtension_3)).ProvideValue(null);
            __BindableObject_9.SetBinding(global::VControl.Controls.VValidatingEntry.EntryTextProperty, __BindingBase_3);
            __BindableObject_52.Children.Add(__BindableObject_9);
            __StaticResourceExtension_3.Key = "ItemDetailsLabel";
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __ValueProvider_3 = __StaticResourceExtension_3;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __serviceProvider_3 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_5 = __serviceProvider_3;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __ReferenceProvider_3 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[6] {
                        __BindableObject_4,
                        __BindableObject_52,
                        __BindableObject_53,
                        __BindableObject_54,
                        __BindableObject_55,
                        __BindableObject_56}, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[7] {
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope}, false);
            object __Value_3 = __ReferenceProvider_3;
            __IServiceProvider_5.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __ReferenceProvider_3);
            __serviceProvider_3.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __Value_3);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_6 = __serviceProvider_3;
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __XmlNamespaceResolver_3 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __XmlNamespaceResolver_3.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __XmlNamespaceResolver_3.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __XmlNamespaceResolver_3.Add("vm", "clr-namespace:CyleVia.PortalApp.ViewModels.Users");
            __XmlNamespaceResolver_3.Add("viewBase", "clr-namespace:CyleVia.PortalApp.Views.Base");
            __XmlNamespaceResolver_3.Add("mct", "http://schemas.microsoft.com/dotnet/2022/maui/toolkit");
            __XmlNamespaceResolver_3.Add("control", "clr-namespace:VControl.Controls;assembly=VControl");
            __IServiceProvider_6.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver), new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__XmlNamespaceResolver_3, typeof(global::CyleVia.PortalApp.Views.Users.ProfilePage).Assembly));
            __serviceProvider_3.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(35, 28)));
            object __v3 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)(__ValueProvider_3)).ProvideValue(__serviceProvider_3);
            __BindableObject_4.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, (((__v3 == null) 
                            || (typeof(global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__v3.GetType()) == false)) 
                        ? __v3 : __v3));
            __BindableObject_11.SetValue(global::Microsoft.Maui.Controls.Span.TextProperty, "Title");
            __BindableObject_15.Spans.Add(__BindableObject_11);
            __BindableObject_13.SetValue(global::Microsoft.Maui.Controls.Span.TextProperty, "*");
            __BindableObject_13.SetValue(global::Microsoft.Maui.Controls.Span.TextColorProperty, global::Microsoft.Maui.Graphics.Colors.Red);
            __BindableObject_15.Spans.Add(__BindableObject_13);
            __BindableObject_4.SetValue(global::Microsoft.Maui.Controls.Label.FormattedTextProperty, __BindableObject_15);
            __BindableObject_52.Children.Add(__BindableObject_4);
            __BindingExtension_4.Path = "GenderPicker";
            global::Microsoft.Maui.Controls.BindingBase __BindingBase_4 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)(__BindingExtension_4)).ProvideValue(null);
            __BindableObject_17.SetBinding(global::VControl.Controls.VValidatingPicker.ItemsSourceProperty, __BindingBase_4);
            __BindingExtension_5.Mode = global::Microsoft.Maui.Controls.BindingMode.TwoWay;
            __BindingExtension_5.Path = "GenderSelected";
            global::Microsoft.Maui.Controls.BindingBase __BindingBase_5 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)(__BindingExtension_5)).ProvideValue(null);
            __BindableObject_17.SetBinding(global::VControl.Controls.VValidatingPicker.SelectedItemProperty, __BindingBase_5);
            __BindingExtension_6.Path = "ValidateGenderSelectedCommand";
            global::Microsoft.Maui.Controls.BindingBase __BindingBase_6 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)(__BindingExtension_6)).ProvideValue(null);
            __BindableObject_17.SetBinding(global::VControl.Controls.VValidatingPicker.ValidateCommandProperty, __BindingBase_6);
            __BindableObject_52.Children.Add(__BindableObject_17);
            __StaticResourceExtension_4.Key = "ItemDetailsLabel";
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __ValueProvider_4 = __StaticResourceExtension_4;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __serviceProvider_4 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_7 = __serviceProvider_4;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __ReferenceProvider_4 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[6] {
                        __BindableObject_6,
                        __BindableObject_52,
                        __BindableObject_53,
                        __BindableObject_54,
                        __BindableObject_55,
                        __BindableObject_56}, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[7] {
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope}, false);
            object __Value_4 = __ReferenceProvider_4;
            __IServiceProvider_7.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __ReferenceProvider_4);
            __serviceProvider_4.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __Value_4);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_8 = __serviceProvider_4;
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __XmlNamespaceResolver_4 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __XmlNamespaceResolver_4.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __XmlNamespaceResolver_4.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __XmlNamespaceResolver_4.Add("vm", "clr-namespace:CyleVia.PortalApp.ViewModels.Users");
            __XmlNamespaceResolver_4.Add("viewBase", "clr-namespace:CyleVia.PortalApp.Views.Base");
            __XmlNamespaceResolver_4.Add("mct", "http://schemas.microsoft.com/dotnet/2022/maui/toolkit");
            __XmlNamespaceResolver_4.Add("control", "clr-namespace:VControl.Controls;assembly=VControl");
            __IServiceProvider_8.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver), new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__XmlNamespaceResolver_4, typeof(global::CyleVia.PortalApp.Views.Users.ProfilePage).Assembly));
            __serviceProvider_4.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(50, 28)));
            object __v4 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)(__ValueProvider_4)).ProvideValue(__serviceProvider_4);
            __BindableObject_6.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, (((__v4 == null) 
                            || (typeof(global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__v4.GetType()) == false)) 
                        ? __v4 : __v4));
            __BindableObject_19.SetValue(global::Microsoft.Maui.Controls.Span.TextProperty, "E-mail");
            __BindableObject_23.Spans.Add(__BindableObject_19);
            __BindableObject_21.SetValue(global::Microsoft.Maui.Controls.Span.TextProperty, "*");
            __BindableObject_21.SetValue(global::Microsoft.Maui.Controls.Span.TextColorProperty, global::Microsoft.Maui.Graphics.Colors.Red);
            __BindableObject_23.Spans.Add(__BindableObject_21);
            __BindableObject_6.SetValue(global::Microsoft.Maui.Controls.Label.FormattedTextProperty, __BindableObject_23);
            __BindableObject_52.Children.Add(__BindableObject_6);
            __BindableObject_25.SetValue(global::VControl.Controls.VValidatingEntry.EntryIconTextProperty, "");
            __BindingExtension_7.Mode = global::Microsoft.Maui.Controls.BindingMode.TwoWay;
            __BindingExtension_7.Path = "Email";
            global::Microsoft.Maui.Controls.BindingBase __BindingBase_7 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)(__BindingExtension_7)).ProvideValue(null);
            __BindableObject_25.SetBinding(global::VControl.Controls.VValidatingEntry.EntryTextProperty, __BindingBase_7);
            __BindableObject_25.SetValue(global::VControl.Controls.VValidatingEntry.EntryKeyboardProperty, new global::Microsoft.Maui.Converters.KeyboardTypeConverter().ConvertFromInvariantString("Email"));
            __BindableObject_52.Children.Add(__BindableObject_25);
            __BindableObject_27.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, "Secondary E-mail");
            __StaticResourceExtension_5.Key = "ItemDetailsLabel";
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __ValueProvider_5 = __StaticResourceExtension_5;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __serviceProvider_5 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_9 = __serviceProvider_5;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __ReferenceProvider_5 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[6] {
                        __BindableObject_27,
                        __BindableObject_52,
                        __BindableObject_53,
                        __BindableObject_54,
                        __BindableObject_55,
                        __BindableObject_56}, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[7] {
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope}, false);
            object __Value_5 = __ReferenceProvider_5;
            __IServiceProvider_9.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __ReferenceProvider_5);
            __serviceProvider_5.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __Value_5);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_10 = __serviceProvider_5;
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __XmlNamespaceResolver_5 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __XmlNamespaceResolver_5.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __XmlNamespaceResolver_5.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __XmlNamespaceResolver_5.Add("vm", "clr-namespace:CyleVia.PortalApp.ViewModels.Users");
            __XmlNamespaceResolver_5.Add("viewBase", "clr-namespace:CyleVia.PortalApp.Views.Base");
            __XmlNamespaceResolver_5.Add("mct", "http://schemas.microsoft.com/dotnet/2022/maui/toolkit");
            __XmlNamespaceResolver_5.Add("control", "clr-namespace:VControl.Controls;assembly=VControl");
            __IServiceProvider_10.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver), new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__XmlNamespaceResolver_5, typeof(global::CyleVia.PortalApp.Views.Users.ProfilePage).Assembly));
            __serviceProvider_5.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(64, 28)));
            object __v5 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)(__ValueProvider_5)).ProvideValue(__serviceProvider_5);
            __BindableObject_27.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, (((__v5 == null) 
                            || (typeof(global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__v5.GetType()) == false)) 
                        ? __v5 : __v5));
            __BindableObject_52.Children.Add(__BindableObject_27);
            __BindableObject_29.SetValue(global::VControl.Controls.VValidatingEntry.EntryIconTextProperty, "");
            __BindingExtension_8.Mode = global::Microsoft.Maui.Controls.BindingMode.TwoWay;
            __BindingExtension_8.Path = "SecondaryEmail";
            global::Microsoft.Maui.Controls.BindingBase __BindingBase_8 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)(__BindingExtension_8)).ProvideValue(null);
            __BindableObject_29.SetBinding(global::VControl.Controls.VValidatingEntry.EntryTextProperty, __BindingBase_8);
            __BindableObject_29.SetValue(global::VControl.Controls.VValidatingEntry.EntryKeyboardProperty, new global::Microsoft.Maui.Converters.KeyboardTypeConverter().ConvertFromInvariantString("Email"));
            __BindableObject_52.Children.Add(__BindableObject_29);
            __BindableObject_31.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, "Mobile");
            __StaticResourceExtension_6.Key = "ItemDetailsLabel";
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __ValueProvider_6 = __StaticResourceExtension_6;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __serviceProvider_6 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_11 = __serviceProvider_6;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __ReferenceProvider_6 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[6] {
                        __BindableObject_31,
                        __BindableObject_52,
                        __BindableObject_53,
                        __BindableObject_54,
                        __BindableObject_55,
                        __BindableObject_56}, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[7] {
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope}, false);
            object __Value_6 = __ReferenceProvider_6;
            __IServiceProvider_11.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __ReferenceProvider_6);
            __serviceProvider_6.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __Value_6);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_12 = __serviceProvider_6;
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __XmlNamespaceResolver_6 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __XmlNamespaceResolver_6.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __XmlNamespaceResolver_6.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __XmlNamespaceResolver_6.Add("vm", "clr-namespace:CyleVia.PortalApp.ViewModels.Users");
            __XmlNamespaceResolver_6.Add("viewBase", "clr-namespace:CyleVia.PortalApp.Views.Base");
            __XmlNamespaceResolver_6.Add("mct", "http://schemas.microsoft.com/dotnet/2022/maui/toolkit");
            __XmlNamespaceResolver_6.Add("control", "clr-namespace:VControl.Controls;assembly=VControl");
            __IServiceProvider_12.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver), new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__XmlNamespaceResolver_6, typeof(global::CyleVia.PortalApp.Views.Users.ProfilePage).Assembly));
            __serviceProvider_6.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(70, 28)));
            object __v6 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)(__ValueProvider_6)).ProvideValue(__serviceProvider_6);
            __BindableObject_31.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, (((__v6 == null) 
                            || (typeof(global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__v6.GetType()) == false)) 
                        ? __v6 : __v6));
            __BindableObject_52.Children.Add(__BindableObject_31);
            __BindingExtension_9.Mode = global::Microsoft.Maui.Controls.BindingMode.TwoWay;
            __BindingExtension_9.Path = "Mobile";
            global::Microsoft.Maui.Controls.BindingBase __BindingBase_9 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)(__BindingExtension_9)).ProvideValue(null);
            __BindableObject_33.SetBinding(global::VControl.Controls.VEntry.EntryTextProperty, __BindingBase_9);
            __BindableObject_33.SetValue(global::VControl.Controls.VEntry.EntryIconTextProperty, "");
            __BindableObject_33.SetValue(global::VControl.Controls.VEntry.EntryKeyboardProperty, new global::Microsoft.Maui.Converters.KeyboardTypeConverter().ConvertFromInvariantString("Telephone"));
            __BindableObject_52.Children.Add(__BindableObject_33);
            __StaticResourceExtension_7.Key = "ItemDetailsLabel";
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __ValueProvider_7 = __StaticResourceExtension_7;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __serviceProvider_7 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_13 = __serviceProvider_7;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __ReferenceProvider_7 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[6] {
                        __BindableObject_36,
                        __BindableObject_52,
                        __BindableObject_53,
                        __BindableObject_54,
                        __BindableObject_55,
                        __BindableObject_56}, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[7] {
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope}, false);
            object __Value_7 = __ReferenceProvider_7;
            __IServiceProvider_13.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __ReferenceProvider_7);
            __serviceProvider_7.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __Value_7);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_14 = __serviceProvider_7;
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __XmlNamespaceResolver_7 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __XmlNamespaceResolver_7.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __XmlNamespaceResolver_7.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __XmlNamespaceResolver_7.Add("vm", "clr-namespace:CyleVia.PortalApp.ViewModels.Users");
            __XmlNamespaceResolver_7.Add("viewBase", "clr-namespace:CyleVia.PortalApp.Views.Base");
            __XmlNamespaceResolver_7.Add("mct", "http://schemas.microsoft.com/dotnet/2022/maui/toolkit");
            __XmlNamespaceResolver_7.Add("control", "clr-namespace:VControl.Controls;assembly=VControl");
            __IServiceProvider_14.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver), new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__XmlNamespaceResolver_7, typeof(global::CyleVia.PortalApp.Views.Users.ProfilePage).Assembly));
            __serviceProvider_7.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(75, 28)));
            object __v7 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)(__ValueProvider_7)).ProvideValue(__serviceProvider_7);
            __BindableObject_36.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, (((__v7 == null) 
                            || (typeof(global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__v7.GetType()) == false)) 
                        ? __v7 : __v7));
            __BindableObject_37.SetValue(global::Microsoft.Maui.Controls.Span.TextProperty, "Company Name");
            __BindableObject_39.Spans.Add(__BindableObject_37);
            __BindableObject_35.SetValue(global::Microsoft.Maui.Controls.Span.TextProperty, "*");
            __BindableObject_35.SetValue(global::Microsoft.Maui.Controls.Span.TextColorProperty, global::Microsoft.Maui.Graphics.Colors.Red);
            __BindableObject_39.Spans.Add(__BindableObject_35);
            __BindableObject_36.SetValue(global::Microsoft.Maui.Controls.Label.FormattedTextProperty, __BindableObject_39);
            __BindableObject_52.Children.Add(__BindableObject_36);
            __BindingExtension_10.Mode = global::Microsoft.Maui.Controls.BindingMode.TwoWay;
            __BindingExtension_10.Path = "CompanyName";
            global::Microsoft.Maui.Controls.BindingBase __BindingBase_10 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)(__BindingExtension_10)).ProvideValue(null);
            __BindableObject_41.SetBinding(global::VControl.Controls.VValidatingEntry.EntryTextProperty, __BindingBase_10);
            __BindableObject_52.Children.Add(__BindableObject_41);
            __BindableObject_43.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, "Tel");
            __StaticResourceExtension_8.Key = "ItemDetailsLabel";
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __ValueProvider_8 = __StaticResourceExtension_8;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __serviceProvider_8 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_15 = __serviceProvider_8;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __ReferenceProvider_8 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[6] {
                        __BindableObject_43,
                        __BindableObject_52,
                        __BindableObject_53,
                        __BindableObject_54,
                        __BindableObject_55,
                        __BindableObject_56}, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[7] {
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope}, false);
            object __Value_8 = __ReferenceProvider_8;
            __IServiceProvider_15.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __ReferenceProvider_8);
            __serviceProvider_8.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __Value_8);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_16 = __serviceProvider_8;
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __XmlNamespaceResolver_8 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __XmlNamespaceResolver_8.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __XmlNamespaceResolver_8.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __XmlNamespaceResolver_8.Add("vm", "clr-namespace:CyleVia.PortalApp.ViewModels.Users");
            __XmlNamespaceResolver_8.Add("viewBase", "clr-namespace:CyleVia.PortalApp.Views.Base");
            __XmlNamespaceResolver_8.Add("mct", "http://schemas.microsoft.com/dotnet/2022/maui/toolkit");
            __XmlNamespaceResolver_8.Add("control", "clr-namespace:VControl.Controls;assembly=VControl");
            __IServiceProvider_16.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver), new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__XmlNamespaceResolver_8, typeof(global::CyleVia.PortalApp.Views.Users.ProfilePage).Assembly));
            __serviceProvider_8.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(105, 28)));
            object __v8 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)(__ValueProvider_8)).ProvideValue(__serviceProvider_8);
            __BindableObject_43.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, (((__v8 == null) 
                            || (typeof(global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__v8.GetType()) == false)) 
                        ? __v8 : __v8));
            __BindableObject_52.Children.Add(__BindableObject_43);
            __BindingExtension_11.Mode = global::Microsoft.Maui.Controls.BindingMode.TwoWay;
            __BindingExtension_11.Path = "Tel";
            global::Microsoft.Maui.Controls.BindingBase __BindingBase_11 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)(__BindingExtension_11)).ProvideValue(null);
            __BindableObject_45.SetBinding(global::VControl.Controls.VEntry.EntryTextProperty, __BindingBase_11);
            __BindableObject_45.SetValue(global::VControl.Controls.VEntry.EntryIconTextProperty, "");
            __BindableObject_45.SetValue(global::VControl.Controls.VEntry.EntryKeyboardProperty, new global::Microsoft.Maui.Converters.KeyboardTypeConverter().ConvertFromInvariantString("Telephone"));
            __BindableObject_52.Children.Add(__BindableObject_45);
            __BindableObject_47.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, "Fax");
            __StaticResourceExtension_9.Key = "ItemDetailsLabel";
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __ValueProvider_9 = __StaticResourceExtension_9;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __serviceProvider_9 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_17 = __serviceProvider_9;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __ReferenceProvider_9 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[6] {
                        __BindableObject_47,
                        __BindableObject_52,
                        __BindableObject_53,
                        __BindableObject_54,
                        __BindableObject_55,
                        __BindableObject_56}, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[7] {
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope}, false);
            object __Value_9 = __ReferenceProvider_9;
            __IServiceProvider_17.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __ReferenceProvider_9);
            __serviceProvider_9.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __Value_9);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_18 = __serviceProvider_9;
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __XmlNamespaceResolver_9 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __XmlNamespaceResolver_9.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __XmlNamespaceResolver_9.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __XmlNamespaceResolver_9.Add("vm", "clr-namespace:CyleVia.PortalApp.ViewModels.Users");
            __XmlNamespaceResolver_9.Add("viewBase", "clr-namespace:CyleVia.PortalApp.Views.Base");
            __XmlNamespaceResolver_9.Add("mct", "http://schemas.microsoft.com/dotnet/2022/maui/toolkit");
            __XmlNamespaceResolver_9.Add("control", "clr-namespace:VControl.Controls;assembly=VControl");
            __IServiceProvider_18.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver), new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__XmlNamespaceResolver_9, typeof(global::CyleVia.PortalApp.Views.Users.ProfilePage).Assembly));
            __serviceProvider_9.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(111, 28)));
            object __v9 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)(__ValueProvider_9)).ProvideValue(__serviceProvider_9);
            __BindableObject_47.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, (((__v9 == null) 
                            || (typeof(global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__v9.GetType()) == false)) 
                        ? __v9 : __v9));
            __BindableObject_52.Children.Add(__BindableObject_47);
            __BindingExtension_12.Mode = global::Microsoft.Maui.Controls.BindingMode.TwoWay;
            __BindingExtension_12.Path = "Fax";
            global::Microsoft.Maui.Controls.BindingBase __BindingBase_12 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)(__BindingExtension_12)).ProvideValue(null);
            __BindableObject_49.SetBinding(global::VControl.Controls.VEntry.EntryTextProperty, __BindingBase_12);
            __BindableObject_49.SetValue(global::VControl.Controls.VEntry.EntryKeyboardProperty, new global::Microsoft.Maui.Converters.KeyboardTypeConverter().ConvertFromInvariantString("Telephone"));
            __BindableObject_52.Children.Add(__BindableObject_49);
            __BindableObject_57.SetValue(global::Microsoft.Maui.Controls.Label.TextProperty, "Company Website");
            __StaticResourceExtension_10.Key = "ItemDetailsLabel";
            global::Microsoft.Maui.Controls.Xaml.StaticResourceExtension __ValueProvider_10 = __StaticResourceExtension_10;
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __serviceProvider_10 = new global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider();
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_19 = __serviceProvider_10;
            global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider __ReferenceProvider_10 = new global::Microsoft.Maui.Controls.Xaml.Internals.SimpleValueTargetProvider(new object[6] {
                        __BindableObject_57,
                        __BindableObject_52,
                        __BindableObject_53,
                        __BindableObject_54,
                        __BindableObject_55,
                        __BindableObject_56}, global::Microsoft.Maui.Controls.VisualElement.StyleProperty, new global::Microsoft.Maui.Controls.Internals.INameScope[7] {
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope,
                        __nameScope}, false);
            object __Value_10 = __ReferenceProvider_10;
            __IServiceProvider_19.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IProvideValueTarget), __ReferenceProvider_10);
            __serviceProvider_10.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IReferenceProvider), __Value_10);
            global::Microsoft.Maui.Controls.Xaml.Internals.XamlServiceProvider __IServiceProvider_20 = __serviceProvider_10;
            global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver __XmlNamespaceResolver_10 = new global::Microsoft.Maui.Controls.Xaml.Internals.XmlNamespaceResolver();
            __XmlNamespaceResolver_10.Add("", "http://schemas.microsoft.com/dotnet/2021/maui");
            __XmlNamespaceResolver_10.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
            __XmlNamespaceResolver_10.Add("vm", "clr-namespace:CyleVia.PortalApp.ViewModels.Users");
            __XmlNamespaceResolver_10.Add("viewBase", "clr-namespace:CyleVia.PortalApp.Views.Base");
            __XmlNamespaceResolver_10.Add("mct", "http://schemas.microsoft.com/dotnet/2022/maui/toolkit");
            __XmlNamespaceResolver_10.Add("control", "clr-namespace:VControl.Controls;assembly=VControl");
            __IServiceProvider_20.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXamlTypeResolver), new global::Microsoft.Maui.Controls.Xaml.Internals.XamlTypeResolver(__XmlNamespaceResolver_10, typeof(global::CyleVia.PortalApp.Views.Users.ProfilePage).Assembly));
            __serviceProvider_10.Add(typeof(global::Microsoft.Maui.Controls.Xaml.IXmlLineInfoProvider), new global::Microsoft.Maui.Controls.Xaml.Internals.XmlLineInfoProvider(new global::Microsoft.Maui.Controls.Xaml.XmlLineInfo(116, 28)));
            object __v10 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension)(__ValueProvider_10)).ProvideValue(__serviceProvider_10);
            __BindableObject_57.SetValue(global::Microsoft.Maui.Controls.VisualElement.StyleProperty, (((__v10 == null) 
                            || (typeof(global::Microsoft.Maui.Controls.BindingBase).IsAssignableFrom(__v10.GetType()) == false)) 
                        ? __v10 : __v10));
            __BindableObject_52.Children.Add(__BindableObject_57);
            __BindableObject_59.SetValue(global::VControl.Controls.VEntry.EntryIconTextProperty, "\uF0AC");
            __BindingExtension_14.Mode = global::Microsoft.Maui.Controls.BindingMode.TwoWay;
            __BindingExtension_14.Path = "CompanyWebsite";
            global::Microsoft.Maui.Controls.BindingBase __BindingBase_14 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)(__BindingExtension_14)).ProvideValue(null);
            __BindableObject_59.SetBinding(global::VControl.Controls.VEntry.EntryTextProperty, __BindingBase_14);
            __BindableObject_52.Children.Add(__BindableObject_59);
            __BindableObject_51.SetValue(global::Microsoft.Maui.Controls.Button.TextProperty, "Save");
            __BindableObject_51.SetValue(global::Microsoft.Maui.Controls.VisualElement.WidthRequestProperty, 250D);
            __BindableObject_51.SetValue(global::Microsoft.Maui.Controls.View.MarginProperty, new global::Microsoft.Maui.Thickness(0D, 30D, 0D, 30D));
            __BindingExtension_13.Path = "SaveCommand";
            global::Microsoft.Maui.Controls.BindingBase __BindingBase_13 = ((global::Microsoft.Maui.Controls.Xaml.IMarkupExtension<global::Microsoft.Maui.Controls.BindingBase>)(__BindingExtension_13)).ProvideValue(null);
            __BindableObject_51.SetBinding(global::Microsoft.Maui.Controls.Button.CommandProperty, __BindingBase_13);
            __BindableObject_52.Children.Add(__BindableObject_51);
            __BindableObject_53.SetValue(global::Microsoft.Maui.Controls.Border.ContentProperty, __BindableObject_52);
            __BindableObject_54.Content = __BindableObject_53;
            __BindableObject_55.Children.Add(__BindableObject_54);
            __BindableObject_56.SetValue(global::Microsoft.Maui.Controls.ContentPage.ContentProperty, __BindableObject_55);
        }
    }
}
