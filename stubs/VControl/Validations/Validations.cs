// Stand-in for the VControl library's validation types: a value that validates itself against a list of rules,
// and the rules the app adds (required, e-mail, user name or e-mail, minimum length).
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace VControl.Controls.Validations;

public interface IValidatableObject
{
    bool IsValid { get; }
    IEnumerable<string> Errors { get; }
    bool Validate();
}

public interface IValidationRule<T>
{
    string ValidationMessage { get; set; }
    bool Check(T value);
}

// Lets the validating controls read and write Value without knowing T.
internal interface IBoxedValue
{
    object Value { get; set; }
}

public class ValidatableObject<T> : INotifyPropertyChanged, IValidatableObject, IBoxedValue
{
    T _value;
    bool _isValid = true;
    IEnumerable<string> _errors = [];

    public event PropertyChangedEventHandler PropertyChanged;

    public List<IValidationRule<T>> Validations { get; } = [];

    public T Value { get => _value; set => Set(ref _value, value); }
    public bool IsValid { get => _isValid; set => Set(ref _isValid, value); }
    public IEnumerable<string> Errors { get => _errors; set => Set(ref _errors, value); }

    object IBoxedValue.Value { get => Value; set => Value = (T)value; }

    public bool Validate()
    {
        Errors = Validations.Where(r => !r.Check(Value)).Select(r => r.ValidationMessage).ToList();
        IsValid = !Errors.Any();
        return IsValid;
    }

    void Set<TField>(ref TField field, TField value, [CallerMemberName] string name = null)
    {
        if (EqualityComparer<TField>.Default.Equals(field, value))
            return;
        field = value;
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}

public class IsNotNullOrEmptyRule<T> : IValidationRule<T>
{
    public string ValidationMessage { get; set; }

    public bool Check(T value) => value is string s ? !string.IsNullOrWhiteSpace(s) : value is not null;
}

public class MinLenRule<T> : IValidationRule<T>
{
    readonly int _minLength;

    public MinLenRule(int minLength) => _minLength = minLength;

    public string ValidationMessage { get; set; }

    public bool Check(T value) => value is string s && !string.IsNullOrWhiteSpace(s) && s.Length >= _minLength;
}

public class IsEmailRule<T> : IValidationRule<T>
{
    public string ValidationMessage { get; set; }

    public bool Check(T value) => value is string s && Rules.IsEmail(s);
}

public class IsUserNameOrEmailRule<T> : IValidationRule<T>
{
    public string ValidationMessage { get; set; }

    public bool Check(T value) => value is string s && (Rules.IsUserName(s) || Rules.IsEmail(s));
}

static class Rules
{
    // One @, no spaces, and a domain of dot-separated, non-empty parts.
    static readonly Regex Email = new(@"^[^@\s]+@[^@\s.]+(\.[^@\s.]+)+$");
    static readonly Regex UserName = new(@"^[0-9a-zA-Z][0-9a-zA-Z_.\-]{2,20}[0-9a-zA-Z]$");

    public static bool IsEmail(string s) => Email.IsMatch(s);

    public static bool IsUserName(string s) =>
        !string.IsNullOrWhiteSpace(s) && UserName.IsMatch(s) && !new[] { "--", "..", "__" }.Any(s.Contains);
}
