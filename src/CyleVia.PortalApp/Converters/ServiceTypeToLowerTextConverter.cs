/*
 * Names the service kind in lower case: true gives "audit" and false gives "inspection".
 */
using System.Globalization;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CyleVia.PortalApp.Converters;

public class ServiceTypeToLowerTextConverter : BaseConverterOneWay<bool, string>
{
    public override string DefaultConvertReturnValue { get; set; }

    public override string ConvertFrom(bool isAudit, CultureInfo cultureInfo)
    {
        if (isAudit)
        {
            return "audit";
        }
        return "inspection";
    }
}
