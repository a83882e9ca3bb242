// Stand-in for the VControl library's pickers: VPicker (a Picker over ItemsSource showing each item's
// DisplayPropertyName, SelectedItem two-way) and VValidatingPicker (a Picker over validatable items; a choice sets
// SelectedItem, validates it, runs ValidateCommand and shows the first error).
using System.Collections;
using System.Globalization;
using System.Windows.Input;
using VControl.Controls.Validations;

namespace VControl.Controls;

public class VPicker : ContentView
{
    public static readonly BindableProperty ItemsSourceProperty = Tap.Property<VPicker, IList>(nameof(ItemsSource), changed: (v, _) => v._link.Show(v.ItemsSource, v.SelectedItem));
    public static readonly BindableProperty SelectedItemProperty = Tap.Property<VPicker, object>(nameof(SelectedItem), mode: BindingMode.TwoWay, changed: (v, _) => v._link.Show(v.ItemsSource, v.SelectedItem));
    public static readonly BindableProperty DisplayPropertyNameProperty = Tap.Property<VPicker, string>(nameof(DisplayPropertyName), changed: (v, n) =>
    {
        v._link.Picker.ItemDisplayBinding = string.IsNullOrEmpty(n) ? null : new Binding(n);
        v._link.Show(v.ItemsSource, v.SelectedItem);
    });

    readonly PickerLink _link;

    public VPicker()
    {
        _link = new PickerLink(item => SelectedItem = item);
        Content = _link.Picker;
    }

    public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
    public string DisplayPropertyName { get => (string)GetValue(DisplayPropertyNameProperty); set => SetValue(DisplayPropertyNameProperty, value); }
}

public class VValidatingPicker : ContentView
{
    public static readonly BindableProperty ItemsSourceProperty = Tap.Property<VValidatingPicker, IList>(nameof(ItemsSource), changed: (v, _) => v._link.Show(v.ItemsSource, v.SelectedItem));
    public static readonly BindableProperty SelectedItemProperty = Tap.Property<VValidatingPicker, IValidatableObject>(nameof(SelectedItem), mode: BindingMode.TwoWay, changed: (v, _) =>
    {
        v._link.Show(v.ItemsSource, v.SelectedItem);
        Icon.ShowError(v._error, v.SelectedItem);
    });
    public static readonly BindableProperty ValidateCommandProperty = Tap.Property<VValidatingPicker, ICommand>(nameof(ValidateCommand));

    readonly PickerLink _link;
    readonly Label _error = new() { IsVisible = false, TextColor = Colors.Red, FontSize = 12 };

    public VValidatingPicker()
    {
        _link = new PickerLink(item =>
        {
            SelectedItem = item as IValidatableObject;
            SelectedItem?.Validate();
            Tap.Run(ValidateCommand, null);
            Icon.ShowError(_error, SelectedItem);
        });
        // Each item is a validatable value: show that value (its own Value property when it has one, e.g. an id/value pair).
        _link.Picker.ItemDisplayBinding = new Binding(nameof(ValidatableObject<object>.Value), converter: new ValueText());
        Content = new VerticalStackLayout { _link.Picker, _error };
    }

    public IList ItemsSource { get => (IList)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public IValidatableObject SelectedItem { get => (IValidatableObject)GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
    public ICommand ValidateCommand { get => (ICommand)GetValue(ValidateCommandProperty); set => SetValue(ValidateCommandProperty, value); }

    sealed class ValueText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is null or string ? value : value.GetType().GetProperty("Value")?.GetValue(value)?.ToString() ?? value.ToString();

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}

// Keeps a Picker showing the control's items and selection; only a choice made in the Picker is reported back.
sealed class PickerLink
{
    public readonly Picker Picker = new();
    bool _showing;

    public PickerLink(Action<object> chosen)
    {
        Picker.SelectedIndexChanged += (_, _) =>
        {
            if (!_showing && Picker.SelectedIndex >= 0)
                chosen(Picker.SelectedItem);
        };
    }

    public void Show(IList items, object selected)
    {
        _showing = true;
        try
        {
            if (Picker.ItemsSource != items)
                Picker.ItemsSource = items;
            Picker.SelectedIndex = items == null || selected == null ? -1 : items.IndexOf(selected);
        }
        finally
        {
            _showing = false;
        }
    }
}
