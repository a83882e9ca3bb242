/*
 * Picks one of two labels for a bool, or for any value whose text is "true" in any letter case.
 * The labels come from the converter parameter in "trueText|falseText" form, with a built-in
 * default pair when the parameter is null or empty.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CyleVia.PortalApp.Converters;

public class Bool2StringConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        object result;
        try
        {
            if (string.IsNullOrEmpty((string)parameter))
            {
                parameter = "是|否";
            }
            // Text before the first '|' is the true label and text after it is the false label.
            // With no '|', index [1] throws and the catch returns an empty string.
            string trueText = (parameter as string).Split('|')[0];
            string falseText = (parameter as string).Split('|')[1];
            if (value is bool boolValue)
            {
                result = boolValue ? trueText : falseText;
            }
            else
            {
                // For non-bool values, "True" or "TRUE" picks the true label and any other text
                // picks the false one. A null value throws here and also yields an empty string.
                result = value.ToString().ToUpper() == "TRUE" ? trueText : falseText;
            }
        }
        catch (Exception)
        {
            result = string.Empty;
        }
        return result;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}
