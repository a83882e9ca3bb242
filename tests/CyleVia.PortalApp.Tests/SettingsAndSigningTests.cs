/*
 * Checks that auth endpoint paths are joined onto the authority, that blank or null settings read
 * back as fixed defaults, and that Md5Hash gives lowercase hex.
 */
using CyleVia.PortalApp.Helpers;
using Xunit;

namespace CyleVia.PortalApp.Tests;

public class SettingsAndSigningTests
{
    [Fact]
    public void AuthEndpoints_AreJoinedToTheAuthority()
    {
        var auth = new AppSetting.AuthSetting { Authority = "http://127.0.0.1:5243", TokenEndpoint = "connect/token" };
        Assert.Equal("http://127.0.0.1:5243/connect/token", auth.TokenEndpoint);
        Assert.Equal("http://127.0.0.1:5243/account/signin-key", auth.LoginKeyEndpoint);
        // A whitespace-only authority still gives a usable root path rather than an empty string.
        Assert.Equal("/", new AppSetting.AuthSetting { Authority = "  " }.AuthorizeEndpoint);
        Assert.Equal("", new AppSetting.Setting { OrderApi = null }.OrderApi);
    }

    [Fact]
    public void Md5Hash_IsLowerCaseHexOfUtf8()
    {
        // The standard MD5 test vector for "abc", in lowercase hex.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", EncryptHelper.Md5Hash("abc"));
    }
}
