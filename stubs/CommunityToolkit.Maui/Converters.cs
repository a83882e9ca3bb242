// Stand-in for CommunityToolkit.Maui's converters: the one-way base class the app's converters derive from
// and the four toolkit converters the app uses from XAML and C#.
using System.Globalization;

namespace CommunityToolkit.Maui.Converters;

public abstract class BaseConverterOneWay<TFrom, TTo> : IValueConverter
{
	/// <summary>Returned when the bound value is null or not a TFrom.</summary>
	public abstract TTo DefaultConvertReturnValue { get; set; }

	public abstract TTo ConvertFrom(TFrom value, CultureInfo culture);

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
		value is TFrom from ? ConvertFrom(from, culture) : DefaultConvertReturnValue;

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
		throw new NotSupportedException("One-way converter.");
}

/// <summary>An enum value is true when TrueValues holds it or, with TrueValues empty, when it equals the ConverterParameter.</summary>
public class EnumToBoolConverter : IValueConverter
{
	public IList<Enum> TrueValues { get; } = [];

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
		value is Enum e && (TrueValues.Count == 0 ? e.Equals(parameter) : TrueValues.Contains(e));

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
		throw new NotSupportedException("One-way converter.");
}

public class BoolToObjectConverter : IValueConverter
{
	public object TrueObject { get; set; }
	public object FalseObject { get; set; }

	public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
		value is true ? TrueObject : FalseObject;

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
		Equals(value, TrueObject);
}

public class IsEqualConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
		Equals(value, parameter);

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
		throw new NotSupportedException("One-way converter.");
}

/// <summary>Negates a bool both ways (two-way bindings such as RadioButton.IsChecked go through ConvertBack).</summary>
public class InvertedBoolConverter : IValueConverter
{
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is false;

	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => value is false;
}
