/*
 * Declares user-account operations: fetching and updating the profile and password, registration,
 * password recovery through a verification code, listing, paging and editing factories, managing
 * contact emails, welcome images, settings and account deletion. Every call returns an HttpResult
 * or HttpPageResult wrapper.
 */
using CyleVia.PortalApp.Models.Users;
using CyleVia.PortalApp.ViewModels.Models;
using System.Threading;

namespace CyleVia.PortalApp.Services.User;

public interface IUserService
{
    Task<HttpResult<CyleVia.PortalApp.Models.Users.User>> GetUser(CancellationToken? cancellation = null);

    /// <summary>
    /// Both the old and new passwords are passed as plain strings; cancellation must be given,
    /// possibly as null, as on most writes here, while DeleteContactEmail instead defaults it to
    /// null.
    /// </summary>
    Task<HttpResult<string>> SetPassword(string oldPass, string newPass, CancellationToken? cancellation);

    Task<HttpResult<string>> SetUser(CyleVia.PortalApp.Models.Users.SetUserInput vm, CancellationToken? cancellation);

    Task<HttpResult<string>> SetRegister(CyleVia.PortalApp.Models.Users.SetRegisterInput vm, CancellationToken? cancellation);

    /// <summary>
    /// Returns the code payload as a byte array rather than a string.
    /// </summary>
    Task<HttpResult<byte[]>> GetPasswordVerifycode(CancellationToken? cancellation = null);

    Task<HttpResult<UserRetrievePassOutput>> GetRetrievePassword(UserRetrievePassInput vm, CancellationToken? cancellation = null);

    Task<HttpResult<CyleVia.PortalApp.Models.Users.VtrStaffByCs>> GetCs(CancellationToken? cancellation = null);

    Task<HttpResult<List<CyleVia.PortalApp.Models.Users.FactoryList>>> GetFactoryList(CancellationToken? cancellation = null);

    /// <summary>
    /// index defaults to 1, as in the other paged services.
    /// </summary>
    Task<HttpPageResult<CyleVia.PortalApp.Models.Users.Factory>> GetFactoryPage(CyleVia.PortalApp.Models.Users.GetFactoryPageInput input, CancellationToken? cancellation = null, int index = 1);

    Task<HttpResult<CyleVia.PortalApp.Models.Users.Factory>> GetFactory(string id, CancellationToken? cancellation = null);

    Task<HttpResult<string>> SetInspFactory(CyleVia.PortalApp.Models.Users.SetInspFactoryInput model, CancellationToken? cancellation);

    Task<HttpResult<string>> DeleteInspFactory(string id, CancellationToken? cancellation);

    Task<HttpResult<List<WelcomeImg>>> GetAppWelcomeImgList(CancellationToken? cancellation = null);

    Task<HttpResult<UserSetting>> GetUserSetting(CancellationToken? cancellation = null);

    Task<HttpResult<List<UserContactList>>> GetContactEmail(CancellationToken? cancellation = null);

    Task<HttpResult<string>> SetContactEmail(SetContactEmailInput model, CancellationToken? cancellation);

    Task<HttpResult<string>> DeleteContactEmail(string id, CancellationToken? cancellation = null);

    /// <summary>
    /// Takes one string argument whose content the signature does not constrain.
    /// </summary>
    Task<HttpResult<string>> DeleteAccount(string str, CancellationToken? cancellation);
}
