// Stand-in for the VControl library's enums and radio-button item model, with the members the app uses
// (VTopAppBarStyles holds both Close, used from C#, and CLOSE, used from XAML).
namespace VControl.Controls;

public enum VTopAppBarStyles { Default, Close, CLOSE, Small, Medium, Light, LargeBaseline }

public enum TimeLineItemType { None, Odd, Even }

public interface IRadioButtonModel
{
    string Id { get; set; }
    string Value { get; set; }
    string Icon { get; set; }
}

public class RadioButtonModel : IRadioButtonModel
{
    public string Id { get; set; }
    public string Value { get; set; }
    public string Icon { get; set; }
}

// Shared plumbing of the stand-in controls: every tap goes through a MAUI Button or TapGestureRecognizer
// whose Command runs the control's own ICommand with its parameter.
static class Tap
{
    public static void Run(System.Windows.Input.ICommand command, object parameter)
    {
        if (command != null && command.CanExecute(parameter))
            command.Execute(parameter);
    }

    public static TapGestureRecognizer Recognizer(Action action) => new() { Command = new Microsoft.Maui.Controls.Command(action) };

    public static Button Button(string text, Action action) => new() { Text = text, Command = new Microsoft.Maui.Controls.Command(action) };

    public static BindableProperty Property<TOwner, TValue>(string name, TValue defaultValue = default,
        Action<TOwner, TValue> changed = null, BindingMode mode = BindingMode.OneWay) where TOwner : BindableObject
        => BindableProperty.Create(name, typeof(TValue), typeof(TOwner), defaultValue, mode,
            propertyChanged: changed == null ? null : (b, _, n) => changed((TOwner)b, (TValue)n));
}
