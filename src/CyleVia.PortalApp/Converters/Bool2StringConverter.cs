using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CyleVia.PortalApp.Converters;

public class Bool2StringConverter : IValueConverter
{
    /// <summary>
    /// The parameter holds "true text|false text". A missing or empty one falls back to the
    /// built-in pair.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        object obj;
        try
        {
            if (string.IsNullOrEmpty((string)parameter))
            {
                parameter = "是|否";
            }
            string text = (parameter as string).Split('|')[0];
            string text2 = (parameter as string).Split('|')[1];
            if (value is bool flag)
            {
                obj = (flag ? text : text2);
            }
            else
            {
                // Non-bool values match case-insensitively on their text, so "True" or "TRUE"
                // picks the first part.
                string text3 = value.ToString().ToUpper();
                obj = ((text3 == "TRUE") ? text : text2);
            }
        }
        catch (Exception)
        {
            // A null value, a non-string parameter or a parameter with no '|' ends here with an
            // empty string.
            obj = string.Empty;
        }
        return obj;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
