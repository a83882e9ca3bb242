using CyleVia.Portal.Common;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Models.Users;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AliyunOssSdk;
using CyleVia.PortalApp.Services.AliyunOssSdk.Common;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Inspections;
using CyleVia.PortalApp.Services.RequestProvider;
using CyleVia.PortalApp.Services.Sys;
using CyleVia.PortalApp.Services.User;
using Microsoft.Extensions.DependencyInjection;
using PortalServer;
using Xunit;

namespace CyleVia.PortalApp.Tests;

/// <summary>
/// The contract rules a job rests on, through the app's own services against the server stand-in that
/// AppFixture started: envelope and 401, paging, the guest booking signature, the OSS signature.
/// </summary>
[Collection("app")]
public class ServerContractTests(AppFixture app)
{
    /// <summary>
    /// Services come from the booted phone's container, so every call uses the app's configured
    /// endpoints and the shared setting service.
    /// </summary>
    T Get<T>() => app.Phone.Services.GetRequiredService<T>();

    /// <summary>Sign-in key, then the password grant with the password RSA-encrypted as SignInViewModel does.</summary>
    async Task<HttpTokenResult> TokenFor(string user, string password)
    {
        // The sign-in key comes back as PEM text in Msg.
        var key = await Get<IRequestProvider>().GetAsync<ResponseResult>(Get<AppSetting>().Auth.LoginKeyEndpoint);
        Assert.True(key.Ok);
        // Removing the line breaks and the header and footer leaves only the base64 key body that
        // RSAEncrypt is given.
        var pem = key.Msg.Replace("\r\n", "").Replace("-----BEGIN PUBLIC KEY-----", "").Replace("-----END PUBLIC KEY-----", "");
        // Item2 of the encryption result is sent as the password.
        return await Get<IIdentityService>().GetTokenByOwnerPwdAsync(user, RSAEncrypter.RSAEncrypt(pem, password).Item2, null);
    }

    [Fact]
    public async Task ProtectedRoute_Answers401UntilSignedInThenTheEnvelope()
    {
        var settings = Get<ISettingService>();
        // The token is cleared first because earlier tests in the collection may have left one
        // set, and the first call must go unsigned.
        settings.ClearToken();
        var anonymous = await Get<IUserService>().GetUser();
        Assert.Equal((false, "You are not logged in yet, please log in."), (anonymous.Ok, anonymous.Msg));

        var wrong = await TokenFor("demo", "wrong-password");
        Assert.Equal((false, "The user name or password is incorrect."), (wrong.Ok, wrong.ErrorDescription));

        var token = await TokenFor("demo", "Passw0rd!");
        Assert.True(token.Ok);
        settings.SetToken(token.Token);
        // The account is read from the token just stored, not set separately.
        Assert.Equal("demo", settings.UserAccount);
        var mine = await Get<IUserService>().GetUser();
        Assert.True(mine.Ok);
        Assert.Equal("demo@example.com", mine.Data.Email);
    }

    [Fact]
    public async Task BookingPages_CountEveryRowAndHoldTenAPage()
    {
        var token = await TokenFor("demo", "Passw0rd!");
        Get<ISettingService>().SetToken(token.Token);
        var company = app.Store.Account("demo").S("companyId");
        // The expected total is every row of the demo account's company that is not soft-deleted.
        var rows = app.Store.Inspections.Count(i => i.S("companyId") == company && i.I("isDeleted") == 0);
        var input = new GetInspPageInput { SubUserID = -100 };

        var first = await Get<IInspectionService>().GetBookingPage(input, index: 1);
        Assert.Equal((true, rows, Math.Min(rows, 10)), (first.Ok, first.Data.RecordCount, first.Data.Result.Count));
        // An index two past the last full page is always beyond the data. For example, with 23
        // rows the index is 4 while only 3 pages exist: the total still reads 23 and the page is
        // empty.
        var past = await Get<IInspectionService>().GetBookingPage(input, index: rows / 10 + 2);
        Assert.Equal((rows, 0), (past.Data.RecordCount, past.Data.Result.Count));
    }

    [Fact]
    public async Task GuestBooking_IsTakenOnlyWithTheAppsSignature()
    {
        const string key = "GUEST_BOOKING_SIGN_KEY";
        // The same ticks value goes into both Timestamp and the signature, so the server can
        // recompute the signature from the request.
        var ticks = DateTime.UtcNow.AddHours(8).Ticks;
        var booking = new SetGuestBookingInput
        {
            InspectionId = Guid.NewGuid(), SaveType = "save", ServiceTypeId = (int)EnumServiceType.PSI, CompanyName = "Guest Co",
            UserContact = [new SetBookingContactInput { Email = "guest@example.com", Name = "Gus" }],
            Factory = new SetInspFactoryInput { FactoryName = "Guest Works", CountryId = 229, Address = "1 Mill Road", Contacts = [new SetContactInput { ContactName = "Ann" }] },
            Timestamp = ticks, Sign = EncryptHelper.Md5Hash(ticks + 1 + key),
        };
        var forged = await Get<IInspectionService>().SetGuestBooking(booking, null);
        Assert.Equal((false, "The request signature is invalid. Please reload the page."), (forged.Ok, forged.Msg));

        // The accepted signature is the MD5 of the ticks' decimal text followed by the key.
        booking.Sign = EncryptHelper.Md5Hash(ticks + key);
        Assert.True((await Get<IInspectionService>().SetGuestBooking(booking, null)).Ok);
        Assert.NotNull(app.Store.Inspection(booking.InspectionId.ToString()));
    }

    [Fact]
    public async Task OssUpload_IsSignedWithTheIssuedKeyAndStoredWhole()
    {
        var oss = await OSSHelper.Init(Get<IInspectionService>(), Get<ISysService>());
        // Trim('/') removes any leading or trailing slash that an empty area or directory would
        // leave in the object name.
        var name = $"app{oss.Area}/{FileHelper.GetAttachDirectory("insp")}{FileHelper.NewFileId()}.txt".Trim('/');
        var (uploadId, started) = await oss.InitiateMultipartUpload(oss.filesBucket, name);
        // The upload id doubles as the failure message if initiation fails.
        Assert.True(started, uploadId);
        // Part numbers 1 and 2 share the list returned by the first call, so completion sees both
        // ETags.
        var parts = await oss.UploadParts(oss.filesBucket, name, new MemoryStream("hello "u8.ToArray()), uploadId, 1, new List<PartETag>());
        await oss.UploadParts(oss.filesBucket, name, new MemoryStream("world"u8.ToArray()), uploadId, 2, parts);
        Assert.Equal("1", await oss.CompleteParts(oss.filesBucket, name, uploadId, parts));
        // The store holds the two parts joined in part order.
        Assert.Equal("hello world", System.Text.Encoding.UTF8.GetString(app.Store.Objects[name].Data));

        var sts = (await Get<IInspectionService>().GetOssAccess()).Data;
        // The real key id and security token are paired with a wrong secret, so only the signature
        // differs from a valid request.
        var forged = new OssClient(sts.Endpoint, sts.AccessKeyId, "not-the-secret", sts.SecurityToken);
        var e = Assert.Throws<OssException>(() => forged.InitiateMultipartUpload(new InitiateMultipartUploadRequest(sts.FilesBucket, name)));
        Assert.Equal("SignatureDoesNotMatch", e.ErrorCode);
    }
}
