/*
 * Severity levels with explicit values running from Error (0) to None (4).
 */
namespace CyleVia.PortalApp.Services
{
    public enum ErrorLevel
    {
        Error = 0,
        Wanring = 1,
        Info = 2,
        Cancel = 3,
        None = 4
    }
}
