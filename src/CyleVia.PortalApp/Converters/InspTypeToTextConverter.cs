/*
 * Labels an inspection type number. Only 2 reads "Re-inspection"; every other value, including 0,
 * 1 and 3, reads "First inspection".
 */
using System.Globalization;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CyleVia.PortalApp.Converters;

public class InspTypeToTextConverter : BaseConverterOneWay<int, string>
{
    public override string DefaultConvertReturnValue { get; set; }

    public override string ConvertFrom(int value, CultureInfo cultureInfo)
    {
        if (value != 2)
        {
            return "First inspection";
        }
        return "Re-inspection";
    }
}
