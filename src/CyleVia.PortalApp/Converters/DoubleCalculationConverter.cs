/*
 * Subtracts a fixed 50 from a bound double, one way only. For example, 400 becomes 350 and 30
 * becomes -20.
 */
using System.Globalization;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CyleVia.PortalApp.Converters;

public class DoubleCalculationConverter : BaseConverterOneWay<double, double>
{
    public override double DefaultConvertReturnValue { get; set; }

    public override double ConvertFrom(double value, CultureInfo culture)
    {
        return value - 50;
    }
}
