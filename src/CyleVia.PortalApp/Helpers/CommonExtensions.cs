/*
 * Extension shorthands that forward to TextHelper and ValidataionHelper, so calls read as
 * value.IsInt() or ex.SendSentryException().
 */
namespace CyleVia.PortalApp.Helpers;

public static class CommonExtensions
{
    public static string ToStr(this Guid? value)
    {
        // A null Guid gives "" rather than null, so callers need no null check.
        return value?.ToString() ?? "";
    }

    public static int GetIntValue(this object value, int replaceVal = 0)
    {
        return TextHelper.GetIntValue(value, replaceVal);
    }

    public static bool IsGuid(this string value)
    {
        return ValidataionHelper.IsGuid(value);
    }

    public static bool IsInt(this string value)
    {
        return ValidataionHelper.IsInt(value);
    }

    public static void SendSentryException(this Exception ex, string tag = "")
    {
        TextHelper.SendSentryException(ex, tag);
    }
}
