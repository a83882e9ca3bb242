/*
 * Maps a count to true when it is zero or negative and to false when it is above zero. For
 * example, 0 gives true and 3 gives false.
 */
using System.Globalization;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CyleVia.PortalApp.Converters;

public class CountToInvisibleConverter : BaseConverterOneWay<int, bool>
{
    public override bool DefaultConvertReturnValue { get; set; }

    public override bool ConvertFrom(int value, CultureInfo culture)
    {
        return value <= 0;
    }
}
