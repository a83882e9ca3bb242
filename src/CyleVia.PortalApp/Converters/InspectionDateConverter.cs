/*
 * Builds one display line from three bound strings: a start date, an end date and a date type. The
 * dates appear in the culture's short date form, joined by " ~ " only when the end is later,
 * followed by " | " and the type in upper case.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using CyleVia.PortalApp.Models.Inspections;

namespace CyleVia.PortalApp.Converters;

public class InspectionDateConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values == null || values.Length == 0)
        {
            return null;
        }

        // When every value is null or empty text, UnsetValue lets the binding fall back to its own
        // default.
        if (values.All(v => string.IsNullOrEmpty(v as string)))
            return BindableProperty.UnsetValue;

        var splitString = (parameter as string) ?? " ";

        var outString = new StringBuilder();

        // Dates appear only when both texts are non-blank. values[1] and values[2] are indexed
        // directly, so the binding must supply at least three values.
        if (values[0] != null && !string.IsNullOrWhiteSpace(values[0] as string)
            && values[1] != null && !string.IsNullOrWhiteSpace(values[1] as string))
        {
            // DateTime.Parse reads the text with the current culture and throws on text it cannot
            // parse.
            var scheduledDate = DateTime.Parse(values[0] as string);
            var scheduledEndDate = DateTime.Parse(values[1] as string);
            if (scheduledDate > DateTime.MinValue && scheduledEndDate > DateTime.MinValue)
            {
                outString.Append(scheduledDate.ToString("d"));
                // A start and end on the same day, or an end before the start, show only the start
                // date.
                if (scheduledEndDate > scheduledDate)
                {
                    outString.Append(" ~ ");
                    outString.Append(scheduledEndDate.ToString("d"));
                }
            }
        }

        var dateType = values[2] as string;

        // The separator is always appended, so with no dates the result is " | " plus the type,
        // for example " | FINAL".
        outString.Append(" | ");
        outString.Append(dateType?.ToUpper());

        return outString.ToString();
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
    {
        var strData = value as string;
        // Empty text or the literal word "null" returns null; any other text returns an empty
        // array.
        if (strData == "null" || string.IsNullOrEmpty(strData))
            return null!;
        else
        {
            return new string[0];
        }
    }
}
