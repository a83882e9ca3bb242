/*
 * A grantee reduced to a single settable string identifier.
 */
namespace CyleVia.PortalApp.Services.AliyunOssSdk
{
    public interface IGrantee
    {
        string Identifier { get; set; }
    }
}
