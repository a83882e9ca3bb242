/*
 * Error log request body with no members; it serializes to {}.
 */
namespace CyleVia.PortalApp.Models.Sys;

public class SetErrorLogInput
{
}
