/*
 * Popup for editing a decision message: the constructor hands the view model to the base page, and
 * opening the popup awaits its Init. A template built in code shows each item's Value as HTML
 * inside a tappable bordered card. Tapping a card runs the view model's AppendTextCommand with
 * that Value. The card's background and style come from this page's resources first, then from the
 * application's.
 */
using CommunityToolkit.Maui.Core;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using System;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Popup;

public partial class EditDecisionMessageView : PopupContentPageBase<EditDecisionMessageViewModel>
{
    public event EventHandler<string> OnFinishedChooise;
	public EditDecisionMessageView(EditDecisionMessageViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }

    EditDecisionMessageViewModel EditDecisionMessageViewModel => this.BindingContext;

    public async override void PopupBase_Opened(object sender, PopupOpenedEventArgs e)
    {
        await EditDecisionMessageViewModel.Init();
    }

    private void SelectTapped(object sender, TappedEventArgs e)
    {

    }

    private DataTemplate DecisionMessageTemplate => new DataTemplate(() =>
    {
        var layout = new VerticalStackLayout();

        var border = new Border
        {
            Padding = new Thickness(15)
        };
        border.SetValue(VisualElement.BackgroundProperty, FindResource("Gray170"));
        border.SetValue(VisualElement.StyleProperty, FindResource("ItemDetailsBorder"));
        border.Margin = new Thickness(0, 10, 0, 0);

        var tap = new TapGestureRecognizer();
        // The binding's source is this view, so the command is found on the view model rather than
        // on the item the template is bound to.
        tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.AppendTextCommand", source: this));
        tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("Value"));
        border.GestureRecognizers.Add(tap);

        var label = new Label();
        label.SetBinding(Label.TextProperty, new Binding("Value"));
        label.TextType = TextType.Html;

        border.Content = label;
        layout.Children.Add(border);
        return layout;
    });

    /// <summary>
    /// Returns null when neither dictionary has the key, and that null is then what the template's
    /// SetValue calls receive.
    /// </summary>
    private object FindResource(string key)
    {
        if (Resources != null && Resources.TryGetValue(key, out var value))
            return value;
        if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            return appValue;
        return null;
    }
}
