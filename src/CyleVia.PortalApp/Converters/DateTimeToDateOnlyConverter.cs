/*
 * Lets a DateOnly source property bind to a DateTime-based control in both directions.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CyleVia.PortalApp.Converters;


public class DateTimeToDateOnlyConverter : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A DateOnly becomes midnight of that day. Any other input yields DateTime.MinValue.
        if (value is DateOnly dtValue)
            return dtValue.ToDateTime(TimeOnly.MinValue);
        else
            return DateTime.MinValue;
    }

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // Converting back drops the time of day, so an afternoon time returns its calendar day.
        // Non-DateTime input yields DateOnly.MinValue.
        if (value is DateTime dt)
            return DateOnly.FromDateTime(dt);
        else
            return DateOnly.MinValue;
    }
}
