/*
 * Forwards to TextHelper.GetIntValue, with the default passed as its replacement value.
 */
namespace CyleVia.PortalApp.Helpers;

public static class DotNetHelper
{
    public static int ToInt(object value, int defaultValue)
    {
        return TextHelper.GetIntValue(value, defaultValue);
    }
}
