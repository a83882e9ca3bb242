// Stand-in for the VControl library's VTopAppBar: a bar with a navigation Button (runs NavigationCommand with
// CommandParameter, then raises NavigationClicked), a title Label (or ContentSlot in its place) and a busy indicator.
using System.Windows.Input;

namespace VControl.Controls;

public class VTopAppBar : ContentView
{
    public static readonly BindableProperty TitleTextProperty = Tap.Property<VTopAppBar, string>(nameof(TitleText), changed: (v, n) => v._title.Text = n);
    public static readonly BindableProperty IconTextProperty = Tap.Property<VTopAppBar, string>(nameof(IconText), changed: (v, _) => v.UpdateNavText());
    public static readonly BindableProperty TopAppBarStyleProperty = Tap.Property<VTopAppBar, VTopAppBarStyles>(nameof(TopAppBarStyle), changed: (v, _) => v.UpdateNavText());
    public static readonly BindableProperty NavigationCommandProperty = Tap.Property<VTopAppBar, ICommand>(nameof(NavigationCommand));
    public static readonly BindableProperty CommandParameterProperty = Tap.Property<VTopAppBar, object>(nameof(CommandParameter));
    public static readonly BindableProperty IsBusyProperty = Tap.Property<VTopAppBar, bool>(nameof(IsBusy), changed: (v, n) => v._busy.IsRunning = v._busy.IsVisible = n);
    // No "more" menu items are used by the app, so HasMore has nothing to show or hide.
    public static readonly BindableProperty HasMoreProperty = Tap.Property<VTopAppBar, bool>(nameof(HasMore), true);
    // Layout-only values of the collapsing header (no effect on what is shown or tapped).
    public static readonly BindableProperty SinkingDistanceProperty = Tap.Property<VTopAppBar, double>(nameof(SinkingDistance));
    public static readonly BindableProperty ProgressProperty = Tap.Property<VTopAppBar, double>(nameof(Progress));
    public static readonly BindableProperty ContentSlotProperty = Tap.Property<VTopAppBar, View>(nameof(ContentSlot), changed: (v, n) =>
    {
        v._slot.Content = n;
        v._title.IsVisible = n == null;
    });

    readonly Button _nav;
    readonly Label _title = new() { VerticalOptions = LayoutOptions.Center, FontSize = 20 };
    readonly ContentView _slot = new();
    readonly ActivityIndicator _busy = new() { IsVisible = false };

    public VTopAppBar()
    {
        _nav = Tap.Button("<", () =>
        {
            Tap.Run(NavigationCommand, CommandParameter);
            NavigationClicked?.Invoke(this, EventArgs.Empty);
        });
        var grid = new Grid { ColumnDefinitions = { new(GridLength.Auto), new(GridLength.Star), new(GridLength.Auto) }, Padding = new Thickness(4) };
        grid.Add(_nav, 0);
        grid.Add(_title, 1);
        grid.Add(_slot, 1);
        grid.Add(_busy, 2);
        Content = grid;
    }

    public event EventHandler NavigationClicked;

    public string TitleText { get => (string)GetValue(TitleTextProperty); set => SetValue(TitleTextProperty, value); }
    public string IconText { get => (string)GetValue(IconTextProperty); set => SetValue(IconTextProperty, value); }
    public VTopAppBarStyles TopAppBarStyle { get => (VTopAppBarStyles)GetValue(TopAppBarStyleProperty); set => SetValue(TopAppBarStyleProperty, value); }
    public ICommand NavigationCommand { get => (ICommand)GetValue(NavigationCommandProperty); set => SetValue(NavigationCommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
    public bool HasMore { get => (bool)GetValue(HasMoreProperty); set => SetValue(HasMoreProperty, value); }
    public double SinkingDistance { get => (double)GetValue(SinkingDistanceProperty); set => SetValue(SinkingDistanceProperty, value); }
    public double Progress { get => (double)GetValue(ProgressProperty); set => SetValue(ProgressProperty, value); }
    public View ContentSlot { get => (View)GetValue(ContentSlotProperty); set => SetValue(ContentSlotProperty, value); }

    void UpdateNavText() => _nav.Text = !string.IsNullOrEmpty(IconText) ? IconText
        : TopAppBarStyle is VTopAppBarStyles.Close or VTopAppBarStyles.CLOSE ? "X" : "<";
}
