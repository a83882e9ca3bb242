/*
 * Folds several bound values into one bool that is true only when every value is a bool set to
 * true, and maps a true result back to true for each source.
 */
using System.Globalization;
using System.Linq;

namespace CyleVia.PortalApp.Converters;

public class AllTrueConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // A target that cannot hold a bool gives false. An empty array skips the loop and gives
        // true.
        if (values == null || !targetType.IsAssignableFrom(typeof(bool)))
            return false;

        foreach (var item in values)
        {
            if (item is not bool isTrue)
                return false;

            if (!isTrue)
                return false;
        }

        return true;
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        // The Any(...) == false test means every target type must accept a bool. Only a true value
        // is pushed back; false or any other input returns null.
        if (value is bool isTrue && targetTypes.Any(t => !t.IsAssignableFrom(typeof(bool))) == false)
        {
            if (isTrue)
                return targetTypes.Select(t => (object)true).ToArray();
        }
        return null;
    }
}
