// Stand-in for the VControl library's text inputs: VEntry (an Entry two-way with EntryText; with a Command it is a
// read-only field whose tap runs the Command), VValidatingEntry (an Entry editing EntryText.Value, validating on each
// typed change and showing the first error) and VEditor (an Editor two-way with EditorText).
using System.ComponentModel;
using System.Windows.Input;
using VControl.Controls.Validations;

namespace VControl.Controls;

public class VEntry : ContentView
{
    public static readonly BindableProperty EntryTextProperty = Tap.Property<VEntry, string>(nameof(EntryText), mode: BindingMode.TwoWay, changed: (v, n) => v._entry.Text = n);
    public static readonly BindableProperty EntryPlaceholderProperty = Tap.Property<VEntry, string>(nameof(EntryPlaceholder), changed: (v, n) => v._entry.Placeholder = n);
    public static readonly BindableProperty EntryIconTextProperty = Tap.Property<VEntry, string>(nameof(EntryIconText), changed: (v, n) => Icon.Show(v._icon, n));
    public static readonly BindableProperty EntryKeyboardProperty = Tap.Property<VEntry, Keyboard>(nameof(EntryKeyboard), Keyboard.Default, (v, n) => v._entry.Keyboard = n);
    public static readonly BindableProperty CommandProperty = Tap.Property<VEntry, ICommand>(nameof(Command), changed: (v, n) =>
    {
        v._entry.IsReadOnly = n != null;
        v.Content.GestureRecognizers.Remove(v._tap);
        if (n != null)
            v.Content.GestureRecognizers.Add(v._tap);
    });

    readonly Entry _entry = new();
    readonly Label _icon = new() { IsVisible = false, VerticalOptions = LayoutOptions.Center };
    readonly TapGestureRecognizer _tap;

    public VEntry()
    {
        _tap = Tap.Recognizer(() => Tap.Run(Command, null));
        _entry.TextChanged += (_, e) => EntryText = e.NewTextValue;
        var grid = new Grid { ColumnDefinitions = { new(GridLength.Star), new(GridLength.Auto) } };
        grid.Add(_entry, 0);
        grid.Add(_icon, 1);
        Content = grid;
    }

    public string EntryText { get => (string)GetValue(EntryTextProperty); set => SetValue(EntryTextProperty, value); }
    public string EntryPlaceholder { get => (string)GetValue(EntryPlaceholderProperty); set => SetValue(EntryPlaceholderProperty, value); }
    public string EntryIconText { get => (string)GetValue(EntryIconTextProperty); set => SetValue(EntryIconTextProperty, value); }
    public Keyboard EntryKeyboard { get => (Keyboard)GetValue(EntryKeyboardProperty); set => SetValue(EntryKeyboardProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
}

public class VValidatingEntry : ContentView
{
    public static readonly BindableProperty EntryTextProperty = Tap.Property<VValidatingEntry, IValidatableObject>(nameof(EntryText), mode: BindingMode.TwoWay, changed: (v, n) => v.Attach(n));
    public static readonly BindableProperty EntryIconTextProperty = Tap.Property<VValidatingEntry, string>(nameof(EntryIconText), changed: (v, n) => Icon.Show(v._icon, n));
    public static readonly BindableProperty EntryKeyboardProperty = Tap.Property<VValidatingEntry, Keyboard>(nameof(EntryKeyboard), Keyboard.Default, (v, n) => v._entry.Keyboard = n);
    public static readonly BindableProperty EntryIsPasswordProperty = Tap.Property<VValidatingEntry, bool>(nameof(EntryIsPassword), changed: (v, n) => v._entry.IsPassword = n);

    readonly Entry _entry = new();
    readonly Label _icon = new() { IsVisible = false, VerticalOptions = LayoutOptions.Center };
    readonly Label _error = new() { IsVisible = false, TextColor = Colors.Red, FontSize = 12 };
    INotifyPropertyChanged _watched;
    bool _fromModel;

    public VValidatingEntry()
    {
        _entry.TextChanged += (_, e) =>
        {
            if (_fromModel || EntryText is not IBoxedValue box)
                return;
            box.Value = e.NewTextValue;
            EntryText.Validate();
        };
        var grid = new Grid { ColumnDefinitions = { new(GridLength.Star), new(GridLength.Auto) } };
        grid.Add(_entry, 0);
        grid.Add(_icon, 1);
        Content = new VerticalStackLayout { grid, _error };
    }

    public IValidatableObject EntryText { get => (IValidatableObject)GetValue(EntryTextProperty); set => SetValue(EntryTextProperty, value); }
    public string EntryIconText { get => (string)GetValue(EntryIconTextProperty); set => SetValue(EntryIconTextProperty, value); }
    public Keyboard EntryKeyboard { get => (Keyboard)GetValue(EntryKeyboardProperty); set => SetValue(EntryKeyboardProperty, value); }
    public bool EntryIsPassword { get => (bool)GetValue(EntryIsPasswordProperty); set => SetValue(EntryIsPasswordProperty, value); }

    void Attach(IValidatableObject target)
    {
        if (_watched != null)
            _watched.PropertyChanged -= OnModelChanged;
        _watched = target as INotifyPropertyChanged;
        if (_watched != null)
            _watched.PropertyChanged += OnModelChanged;
        OnModelChanged(target, new PropertyChangedEventArgs(null));
    }

    // Shows the model's Value in the Entry (without validating) and its first error while it is invalid.
    void OnModelChanged(object sender, PropertyChangedEventArgs e)
    {
        _fromModel = true;
        _entry.Text = (EntryText as IBoxedValue)?.Value?.ToString();
        _fromModel = false;
        Icon.ShowError(_error, EntryText);
    }
}

public class VEditor : ContentView
{
    public static readonly BindableProperty EditorTextProperty = Tap.Property<VEditor, string>(nameof(EditorText), mode: BindingMode.TwoWay, changed: (v, n) => v._editor.Text = n);

    readonly Editor _editor = new() { AutoSize = EditorAutoSizeOption.TextChanges };

    public VEditor()
    {
        _editor.TextChanged += (_, e) => EditorText = e.NewTextValue;
        Content = _editor;
    }

    public string EditorText { get => (string)GetValue(EditorTextProperty); set => SetValue(EditorTextProperty, value); }
}

static class Icon
{
    public static void Show(Label label, string text)
    {
        label.Text = text;
        label.IsVisible = !string.IsNullOrEmpty(text);
    }

    public static void ShowError(Label label, IValidatableObject target) =>
        Show(label, target == null || target.IsValid ? null : target.Errors?.FirstOrDefault());
}
