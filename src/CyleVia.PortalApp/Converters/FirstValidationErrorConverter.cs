/*
 * Shows the first message from a bound list of validation errors. It falls back to
 * DefaultConvertReturnValue, an empty string unless set, when nothing is available.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CyleVia.PortalApp.Converters;

public class FirstValidationErrorConverter : BaseConverterOneWay<IEnumerable<string>, string>
{
    public override string? ConvertFrom(IEnumerable<string>? value, CultureInfo culture)
    {
        string firstOrDefault = value?.FirstOrDefault();
        // Covers a null list, an empty list and a list whose first entry is null.
        if (firstOrDefault == null)
        {
            firstOrDefault = DefaultConvertReturnValue;
        }
        return firstOrDefault;
    }

    public override string DefaultConvertReturnValue { get; set; } = string.Empty;
}
