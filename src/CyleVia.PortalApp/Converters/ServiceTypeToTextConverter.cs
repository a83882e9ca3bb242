/*
 * Names the service kind with a capital letter: true gives "Audit" and false gives "Inspection".
 */
using System.Globalization;
using CommunityToolkit.Maui.Converters;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CyleVia.PortalApp.Converters;

public class ServiceTypeToTextConverter : BaseConverterOneWay<bool, string>
{
    public override string DefaultConvertReturnValue { get; set; }

    public override string ConvertFrom(bool isAudit, CultureInfo cultureInfo)
    {
        if (isAudit)
        {
            return "Audit";
        }
        return "Inspection";
    }
}
