// Stand-in for the VControl library's VMenuCell: a TableView row (ViewCell) showing IconText and MenuText; tapping
// the cell (Cell.Tapped, or the tap recognizer on its View) runs Command(CommandParameter) while the cell is enabled.
using System.Windows.Input;

namespace VControl.Controls;

#pragma warning disable CS0618 // ViewCell is marked obsolete in MAUI 10; the app puts these rows in a TableView.
/// <summary>
/// Builds its View once in the constructor as an auto-width icon column beside a star-width text
/// column. Both OnTapped and the grid's recognizer go through Run, so either path checks IsEnabled,
/// and Tap.Run then checks CanExecute.
/// </summary>
public class VMenuCell : ViewCell
{
    public static readonly BindableProperty MenuTextProperty = Tap.Property<VMenuCell, string>(nameof(MenuText), changed: (v, n) => v._text.Text = n);
    public static readonly BindableProperty MenuTextColorProperty = Tap.Property<VMenuCell, Color>(nameof(MenuTextColor), changed: (v, n) => v._text.TextColor = n);
    public static readonly BindableProperty IconTextProperty = Tap.Property<VMenuCell, string>(nameof(IconText), changed: (v, n) => Icon.Show(v._icon, n));
    public static readonly BindableProperty CommandProperty = Tap.Property<VMenuCell, ICommand>(nameof(Command));
    public static readonly BindableProperty CommandParameterProperty = Tap.Property<VMenuCell, object>(nameof(CommandParameter));

    readonly Label _text = new() { VerticalOptions = LayoutOptions.Center };
    readonly Label _icon = new() { IsVisible = false, VerticalOptions = LayoutOptions.Center };

    public VMenuCell()
    {
        var grid = new Grid { ColumnDefinitions = { new(GridLength.Auto), new(GridLength.Star) }, ColumnSpacing = 12 };
        grid.Add(_icon, 0);
        grid.Add(_text, 1);
        grid.GestureRecognizers.Add(Tap.Recognizer(Run));
        View = grid;
    }

    public string MenuText { get => (string)GetValue(MenuTextProperty); set => SetValue(MenuTextProperty, value); }
    public Color MenuTextColor { get => (Color)GetValue(MenuTextColorProperty); set => SetValue(MenuTextColorProperty, value); }
    public string IconText { get => (string)GetValue(IconTextProperty); set => SetValue(IconTextProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

    protected override void OnTapped()
    {
        base.OnTapped();
        Run();
    }

    void Run()
    {
        if (IsEnabled)
            Tap.Run(Command, CommandParameter);
    }
}
#pragma warning restore CS0618
