/*
 * Maps each account, customer-service and factory operation to a REST route under the OrderApi
 * base setting. It delegates the HTTP call to IRequestProvider and returns its HttpResult or
 * HttpPageResult unchanged. Reads use GetAsync, and paged searches use QueryAsync. Creations and
 * updates use PostAsync with either an anonymous object or a typed input, as does account
 * deletion, while the two other removals use DeleteAsync. The class keeps no per-call state: the
 * base URL is read from _appSetting at call time, each optional cancellation token is forwarded as
 * given, and awaits use ConfigureAwait(false).
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Sys;
using CyleVia.PortalApp.Models.Users;
using CyleVia.PortalApp.Services.RequestProvider;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.Services.User.Impl
{
    public class UserService : IUserService
    {
        private readonly IRequestProvider _requestProvider;
        private readonly AppSetting _appSetting;
        /// <summary>
        /// Three route roots: users for account, settings and contact endpoints, staff for the
        /// customer-service lookup, and factories for factory list, detail, create and delete.
        /// </summary>
        private const string ApiUrlUserBase = "api/v1/users";
        private const string ApiUrlStaffBase = "api/v1/staff";
        private const string ApiUrlFacBase = "api/v1/factories";

        public UserService(AppSetting appSetting, IRequestProvider requestProvider)
        {
            _appSetting = appSetting;
            _requestProvider = requestProvider;
        }

        /// <summary>
        /// 获取当前登录的用户信息
        /// </summary>
        public async Task<HttpResult<Models.Users.User>> GetUser(CancellationToken? cancellation = null)
        {
            // Uses the fixed mine route, so no user id is placed in the URL; e.g. the request goes
            // to api/v1/users/mine.
            var Url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiUrlUserBase}/mine");

            var result = await _requestProvider.GetAsync<Models.Users.User>(Url, cancellation).ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// 修改个人密码接口
        /// </summary>
        public async Task<HttpResult<string>> SetPassword(string oldPwd, string newPwd, CancellationToken? cancellation)
        {
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlUserBase + "/change-password-v2");

            // Anonymous-type property names come from the parameter names, so renaming oldPwd or
            // newPwd changes the field names in the posted object.
            var newData = new { oldPwd, newPwd };

            var result = await _requestProvider.PostAsync<string>(url, newData, null, cancellation).ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// 用户信息获取修改接口
        /// </summary>
        public async Task<HttpResult<string>> SetUser(SetUserInput vm, CancellationToken? cancellation)
        {
            // Posts to the bare users root with the SetUserInput as the payload; no id is added to
            // the path.
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlUserBase);

            var result = await _requestProvider.PostAsync<string, SetUserInput>(url, vm, null, cancellation).ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// 注册
        /// </summary>
        public async Task<HttpResult<string>> SetRegister(SetRegisterInput vm, CancellationToken? cancellation)
        {
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlUserBase + "/register-v2");

            var result = await _requestProvider.PostAsync<string, SetRegisterInput>(url, vm, null, cancellation).ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// 获取修改密码验证吗
        /// </summary>
        public async Task<HttpResult<byte[]>> GetPasswordVerifycode(CancellationToken? cancellation = null)
        {
            string Url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiUrlUserBase}/verify-code");

            // Typed as byte[], so the caller receives raw bytes in the result rather than a model
            // object.
            var result = await _requestProvider.GetAsync<byte[]>(Url, cancellation).ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// 忘记密码
        /// </summary>
        public async Task<HttpResult<UserRetrievePassOutput>> GetRetrievePassword(UserRetrievePassInput vm, CancellationToken? cancellation = null)
        {
            string Url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlUserBase + "/forgot-password");

            // Although named Get, this posts the UserRetrievePassInput and reads a
            // UserRetrievePassOutput back.
            var result = await _requestProvider.PostAsync<UserRetrievePassOutput, UserRetrievePassInput>(Url, vm, null, cancellation).ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// 获取工厂客服
        /// </summary>
        public async Task<HttpResult<VtrStaffByCs>> GetCs(CancellationToken? cancellation = null)
        {
            // The only call that uses the staff root; it fetches api/v1/staff/my-cs with no
            // parameters.
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlStaffBase + "/my-cs");

            var result = await _requestProvider.GetAsync<VtrStaffByCs>(url, cancellation).ConfigureAwait(false);
            return result;
        }

        public async Task<HttpResult<List<FactoryList>>> GetFactoryList(CancellationToken? cancellation = null)
        {
            // Same URL as SetInspFactory: the GET here lists factories, while the POST there
            // submits one.
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlFacBase);

            var result = await _requestProvider.GetAsync<List<FactoryList>>(url, cancellation).ConfigureAwait(false);
            return result;
        }

        public async Task<HttpPageResult<Factory>> GetFactoryPage(GetFactoryPageInput input, CancellationToken? cancellation = null, int index = 1)
        {
            // Page size is fixed at 15, unlike the 20 used for locations. Index 2 requests
            // api/v1/factories/2/15, with input passed to QueryAsync separately from the URL.
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiUrlFacBase}/{index}/15");

            var result = await _requestProvider.QueryAsync<Factory, GetFactoryPageInput>(url, input, cancellation).ConfigureAwait(false);
            return result;
        }

        public async Task<HttpResult<Factory>> GetFactory(string id, CancellationToken? cancellation = null)
        {
            // id is placed in the path as given, e.g. "7" gives api/v1/factories/7;
            // DeleteInspFactory sends DELETE to this same URL.
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiUrlFacBase}/{id}");

            var result = await _requestProvider.GetAsync<Factory>(url, cancellation).ConfigureAwait(false);
            return result;
        }

        public async Task<HttpResult<string>> SetInspFactory(SetInspFactoryInput model, CancellationToken? cancellation)
        {
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlFacBase);

            var result = await _requestProvider.PostAsync<string, SetInspFactoryInput>(url, model, null, cancellation).ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// 获取app欢迎页图片列表
        /// </summary>
        public async Task<HttpResult<List<WelcomeImg>>> GetAppWelcomeImgList(CancellationToken? cancellation = null)
        {
            string Url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlUserBase + "/welcome-img");

            var result = await _requestProvider.GetAsync<List<WelcomeImg>>(Url, cancellation).ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// 获取系统配置信息
        /// </summary>
        public async Task<HttpResult<UserSetting>> GetUserSetting(CancellationToken? cancellation = null)
        {
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlUserBase + "/user-setting");

            var result = await _requestProvider.GetAsync<UserSetting>(url, cancellation).ConfigureAwait(false);
            return result;
        }

        public async Task<HttpResult<List<UserContactList>>> GetContactEmail(CancellationToken? cancellation = null)
        {
            // Contacts are read from user-contact-list, but they are created through
            // make-user-contact and removed directly under the users root.
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlUserBase + "/user-contact-list");

            var result = await _requestProvider.GetAsync<List<UserContactList>>(url, cancellation).ConfigureAwait(false);
            return result;
        }

        public async Task<HttpResult<string>> SetContactEmail(SetContactEmailInput model, CancellationToken? cancellation)
        {
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlUserBase + "/make-user-contact");

            var result = await _requestProvider.PostAsync<string, SetContactEmailInput>(url, model, null, cancellation).ConfigureAwait(false);
            return result;
        }

        public async Task<HttpResult<string>> DeleteContactEmail(string id, CancellationToken? cancellation = null)
        {
            // Sends DELETE to api/v1/users/{id}, on the users root rather than the contact-list
            // route used for reading; e.g. id 42 gives api/v1/users/42.
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiUrlUserBase}/{id}");

            var result = await _requestProvider.DeleteAsync<string>(url, cancellation).ConfigureAwait(false);
            return result;
        }

        public async Task<HttpResult<string>> DeleteAccount(string str, CancellationToken? cancellation)
        {
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlUserBase + "/delete-account");

            // Account removal goes out as a POST to delete-account, carrying str under the Remarks
            // property as SysService.SetContact does.
            var result = await _requestProvider.PostAsync<string>(url, new { Remarks = str }, null, cancellation).ConfigureAwait(false);
            return result;
        }

        public async Task<HttpResult<string>> DeleteInspFactory(string id, CancellationToken? cancellation)
        {
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiUrlFacBase}/{id}");

            // DELETE goes to the same factories/{id} URL that GetFactory reads, and the string
            // result is passed back without inspection.
            var result = await _requestProvider.DeleteAsync<string>(url, cancellation).ConfigureAwait(false);
            return result;
        }
    }
}
