/*
 * Maps a count to true only when it is above zero. For example, 3 gives true, while 0 or -1 give
 * false.
 */
using System.Globalization;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CyleVia.PortalApp.Converters;

public class CountToVisibleConverter : BaseConverterOneWay<int, bool>
{
    public override bool DefaultConvertReturnValue { get; set; }

    public override bool ConvertFrom(int value, CultureInfo culture)
    {
        return value > 0;
    }
}
