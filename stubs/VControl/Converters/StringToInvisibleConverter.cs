// Stand-in for the VControl library's StringToInvisibleConverter: true (visible) when the value is non-blank text.
using System.Globalization;

namespace VControl.Converters;

public class StringToInvisibleConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => !string.IsNullOrWhiteSpace(value as string);

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
