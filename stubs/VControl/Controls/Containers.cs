// Stand-in for the VControl library's container controls: VCard, VCheckBox, VExpander, VCollectionItem,
// VCollectionExpandableItem and VFormItem. Each keeps its own layout as ContentView.Content; a child given as
// Content (a direct child in XAML) moves into that layout's body, and slots (HeaderSlot/ContentSlot) sit in it too.
using System.Windows.Input;

namespace VControl.Controls;

// Moves a child set as Content into the control's body, keeping the control's own layout as Content.
static class Body
{
    public static void Keep(ContentView owner, View root, ContentView body, string propertyName)
    {
        if (propertyName != ContentView.ContentProperty.PropertyName || owner.Content == root)
            return;
        var child = owner.Content;
        owner.Content = root;
        body.Content = child;
    }
}

// A card: title and icon over its content; tapping it runs Command(CommandParameter).
public class VCard : ContentView
{
    public static readonly BindableProperty CardTitleProperty = Tap.Property<VCard, string>(nameof(CardTitle), changed: (v, n) => v._title.Text = n);
    public static readonly BindableProperty IconTextProperty = Tap.Property<VCard, string>(nameof(IconText), changed: (v, n) => Icon.Show(v._icon, n));
    public static readonly BindableProperty CommandProperty = Tap.Property<VCard, ICommand>(nameof(Command));
    public static readonly BindableProperty CommandParameterProperty = Tap.Property<VCard, object>(nameof(CommandParameter));

    readonly Label _title = new() { FontAttributes = FontAttributes.Bold };
    readonly Label _icon = new() { IsVisible = false };
    readonly ContentView _body = new();
    readonly View _root;

    public VCard()
    {
        var head = new Grid { ColumnDefinitions = { new(GridLength.Auto), new(GridLength.Star) }, ColumnSpacing = 8 };
        head.Add(_icon, 0);
        head.Add(_title, 1);
        _root = new VerticalStackLayout { Padding = new Thickness(12), Children = { head, _body } };
        _root.GestureRecognizers.Add(Tap.Recognizer(() => Tap.Run(Command, CommandParameter)));
        Content = _root;
    }

    public string CardTitle { get => (string)GetValue(CardTitleProperty); set => SetValue(CardTitleProperty, value); }
    public string IconText { get => (string)GetValue(IconTextProperty); set => SetValue(IconTextProperty, value); }
    public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        Body.Keep(this, _root, _body, propertyName);
    }
}

// A check box (IsChecked is two-way, as on the MAUI CheckBox).
public class VCheckBox : CheckBox
{
}

// A header that toggles IsExpanded when tapped, and content shown while expanded.
public class VExpander : ContentView
{
    public static readonly BindableProperty IsExpandedProperty = Tap.Property<VExpander, bool>(nameof(IsExpanded), mode: BindingMode.TwoWay, changed: (v, n) => v._content.IsVisible = n);
    public static readonly BindableProperty HeaderSlotProperty = Tap.Property<VExpander, View>(nameof(HeaderSlot), changed: (v, n) => v._header.Content = n);
    public static readonly BindableProperty ContentSlotProperty = Tap.Property<VExpander, View>(nameof(ContentSlot), changed: (v, n) => v._content.Content = n);

    readonly ContentView _header = new();
    readonly ContentView _content = new() { IsVisible = false };

    public VExpander()
    {
        _header.GestureRecognizers.Add(Tap.Recognizer(() => IsExpanded = !IsExpanded));
        Content = new VerticalStackLayout { _header, _content };
    }

    public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }
    public View HeaderSlot { get => (View)GetValue(HeaderSlotProperty); set => SetValue(HeaderSlotProperty, value); }
    public View ContentSlot { get => (View)GetValue(ContentSlotProperty); set => SetValue(ContentSlotProperty, value); }
}

// A list row: a title, ContentSlot and/or direct content, and a Remove button (while HasRemove) running
// RemoveCommand(CommandParameter).
public class VCollectionItem : ContentView
{
    public static readonly BindableProperty TitleTextProperty = Tap.Property<VCollectionItem, string>(nameof(TitleText), changed: (v, n) => Icon.Show(v._title, n));
    public static readonly BindableProperty TitleTextColorProperty = Tap.Property<VCollectionItem, Color>(nameof(TitleTextColor), changed: (v, n) => v._title.TextColor = n);
    public static readonly BindableProperty ContentSlotProperty = Tap.Property<VCollectionItem, View>(nameof(ContentSlot), changed: (v, n) => v._slot.Content = n);
    public static readonly BindableProperty CommandParameterProperty = Tap.Property<VCollectionItem, object>(nameof(CommandParameter));
    public static readonly BindableProperty RemoveCommandProperty = Tap.Property<VCollectionItem, ICommand>(nameof(RemoveCommand));
    public static readonly BindableProperty HasRemoveProperty = Tap.Property<VCollectionItem, bool>(nameof(HasRemove), true, (v, n) => v._remove.IsVisible = n);
    // The app gives no edit command to this control (it always sets HasEdit to False), so there is no edit button.
    public static readonly BindableProperty HasEditProperty = Tap.Property<VCollectionItem, bool>(nameof(HasEdit), true);

    readonly Label _title = new() { IsVisible = false, Margin = new Thickness(0, 10) };
    readonly ContentView _slot = new();
    readonly ContentView _body = new();
    readonly Button _remove;
    readonly View _root;

    public VCollectionItem()
    {
        _remove = Tap.Button("Remove", () => Tap.Run(RemoveCommand, CommandParameter));
        var grid = new Grid { ColumnDefinitions = { new(GridLength.Star), new(GridLength.Auto) } };
        grid.Add(new VerticalStackLayout { _title, _slot, _body }, 0);
        grid.Add(_remove, 1);
        _root = grid;
        Content = _root;
    }

    public string TitleText { get => (string)GetValue(TitleTextProperty); set => SetValue(TitleTextProperty, value); }
    public Color TitleTextColor { get => (Color)GetValue(TitleTextColorProperty); set => SetValue(TitleTextColorProperty, value); }
    public View ContentSlot { get => (View)GetValue(ContentSlotProperty); set => SetValue(ContentSlotProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    public ICommand RemoveCommand { get => (ICommand)GetValue(RemoveCommandProperty); set => SetValue(RemoveCommandProperty, value); }
    public bool HasRemove { get => (bool)GetValue(HasRemoveProperty); set => SetValue(HasRemoveProperty, value); }
    public bool HasEdit { get => (bool)GetValue(HasEditProperty); set => SetValue(HasEditProperty, value); }

    protected override void OnPropertyChanged(string propertyName = null)
    {
        base.OnPropertyChanged(propertyName);
        Body.Keep(this, _root, _body, propertyName);
    }
}

// A list row with a header that toggles its content, and Edit/Remove buttons running EditCommand/RemoveCommand
// with CommandParameter.
public class VCollectionExpandableItem : ContentView
{
    public static readonly BindableProperty HeaderSlotProperty = Tap.Property<VCollectionExpandableItem, View>(nameof(HeaderSlot), changed: (v, n) => v._header.Content = n);
    public static readonly BindableProperty ContentSlotProperty = Tap.Property<VCollectionExpandableItem, View>(nameof(ContentSlot), changed: (v, n) => v._content.Content = n);
    public static readonly BindableProperty CommandParameterProperty = Tap.Property<VCollectionExpandableItem, object>(nameof(CommandParameter));
    public static readonly BindableProperty EditCommandProperty = Tap.Property<VCollectionExpandableItem, ICommand>(nameof(EditCommand));
    public static readonly BindableProperty RemoveCommandProperty = Tap.Property<VCollectionExpandableItem, ICommand>(nameof(RemoveCommand));

    readonly ContentView _header = new();
    readonly ContentView _content = new() { IsVisible = false };

    public VCollectionExpandableItem()
    {
        _header.GestureRecognizers.Add(Tap.Recognizer(() => _content.IsVisible = !_content.IsVisible));
        var grid = new Grid { ColumnDefinitions = { new(GridLength.Star), new(GridLength.Auto), new(GridLength.Auto) } };
        grid.Add(_header, 0);
        grid.Add(Tap.Button("Edit", () => Tap.Run(EditCommand, CommandParameter)), 1);
        grid.Add(Tap.Button("Remove", () => Tap.Run(RemoveCommand, CommandParameter)), 2);
        Content = new VerticalStackLayout { grid, _content };
    }

    public View HeaderSlot { get => (View)GetValue(HeaderSlotProperty); set => SetValue(HeaderSlotProperty, value); }
    public View ContentSlot { get => (View)GetValue(ContentSlotProperty); set => SetValue(ContentSlotProperty, value); }
    public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
    public ICommand EditCommand { get => (ICommand)GetValue(EditCommandProperty); set => SetValue(EditCommandProperty, value); }
    public ICommand RemoveCommand { get => (ICommand)GetValue(RemoveCommandProperty); set => SetValue(RemoveCommandProperty, value); }
}

// A form field: a title (with " *" when IsRequired, hidden when HasTitle is false), an info text and ContentSlot.
public class VFormItem : ContentView
{
    public static readonly BindableProperty TitleTextProperty = Tap.Property<VFormItem, string>(nameof(TitleText), changed: (v, _) => v.UpdateTitle());
    public static readonly BindableProperty IsRequiredProperty = Tap.Property<VFormItem, bool>(nameof(IsRequired), changed: (v, _) => v.UpdateTitle());
    public static readonly BindableProperty HasTitleProperty = Tap.Property<VFormItem, bool>(nameof(HasTitle), true, (v, _) => v.UpdateTitle());
    public static readonly BindableProperty InfoTextProperty = Tap.Property<VFormItem, string>(nameof(InfoText), changed: (v, n) => Icon.Show(v._info, n));
    public static readonly BindableProperty ContentSlotProperty = Tap.Property<VFormItem, View>(nameof(ContentSlot), changed: (v, n) => v._slot.Content = n);

    readonly Label _title = new() { IsVisible = false, FontAttributes = FontAttributes.Bold };
    readonly Label _info = new() { IsVisible = false, FontSize = 12 };
    readonly ContentView _slot = new();

    public VFormItem() => Content = new VerticalStackLayout { _title, _info, _slot };

    public string TitleText { get => (string)GetValue(TitleTextProperty); set => SetValue(TitleTextProperty, value); }
    public bool IsRequired { get => (bool)GetValue(IsRequiredProperty); set => SetValue(IsRequiredProperty, value); }
    public bool HasTitle { get => (bool)GetValue(HasTitleProperty); set => SetValue(HasTitleProperty, value); }
    public string InfoText { get => (string)GetValue(InfoTextProperty); set => SetValue(InfoTextProperty, value); }
    public View ContentSlot { get => (View)GetValue(ContentSlotProperty); set => SetValue(ContentSlotProperty, value); }

    void UpdateTitle() => Icon.Show(_title, HasTitle && !string.IsNullOrEmpty(TitleText) ? TitleText + (IsRequired ? " *" : "") : null);
}
