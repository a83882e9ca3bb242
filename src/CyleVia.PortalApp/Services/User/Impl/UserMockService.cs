/*
 * Implements the same IUserService contract as the networked user service but makes no requests
 * and keeps no state between calls. Every method ignores its arguments and cancellation token and
 * finishes synchronously. Most await Task.CompletedTask and return a newly built HttpResult or
 * HttpPageResult, and five return one without awaiting anything. Login returns no value, and
 * GetUser returns null instead of a result object. Results are default-constructed, so whatever
 * fields HttpResult defines hold their default values.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CyleVia.PortalApp.Models.Users;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.Services.User.Impl
{
    public class UserMockService : IUserService
    {
        private readonly Models.Users.User MockUserInfo = new Models.Users.User()
        {
            UserId = 123333,
            ContactName = "Jordan",
            Email = "jordan.sample@mail.example",
            Address = "1 Sample Street, Sample City",
            Country = "China"
        };

        /// <summary>
        /// 获取当前登录的用户信息
        /// </summary>
        public async Task<HttpResult<Models.Users.User>> GetUser(CancellationToken? cancellation)
        {
            // Awaiting an already-completed task continues synchronously, so the method finishes
            // before returning to the caller.
            await Task.CompletedTask;
            // Completes with a null HttpResult rather than an empty one, so callers reading the
            // result here must check for null first.
            return null;
        }

        /// <summary>
        /// 获取加密公钥
        /// </summary>
        public async Task<HttpResult<UserEncryptKey>> GetEncryptKey(CancellationToken? cancellation)
        {
            // A fresh default-constructed result with no data filled in; each call builds a new
            // instance, so callers never share one.
            var models = new HttpResult<UserEncryptKey>();

            await Task.CompletedTask;
            return models;
        }

        public async Task<HttpResult<UserEncryptKey>> GetLoginEncryptKey(CancellationToken? cancellation)
        {
            var models = new HttpResult<UserEncryptKey>();

            await Task.CompletedTask;
            return models;
        }

        /// <summary>
        /// login
        /// </summary>
        public async Task Login(Models.Users.User model, CancellationToken? cancellation)
        {
            // Does nothing with model; no login state is recorded anywhere in this class.
            await Task.CompletedTask;
        }

        /// <summary>
        /// 修改个人密码接口
        /// </summary>
        public async Task<HttpResult<string>> SetPassword(string oldPass, string newPass, CancellationToken? cancellation)
        {
            var models = new HttpResult<string>();

            await Task.CompletedTask;
            return models;
        }

        /// <summary>
        /// 用户信息获取修改接口
        /// </summary>
        public async Task<HttpResult<string>> SetUser(SetUserInput vm, CancellationToken? cancellation)
        {
            var models = new HttpResult<string>();

            await Task.CompletedTask;
            return models;
        }

        /// <summary>
        /// 注册
        /// </summary>
        public async Task<HttpResult<string>> SetRegister(SetRegisterInput vm, CancellationToken? cancellation)
        {
            var models = new HttpResult<string>();

            await Task.CompletedTask;
            return models;
        }

        /// <summary>
        /// 获取修改密码验证吗
        /// </summary>
        public async Task<HttpResult<byte[]>> GetPasswordVerifycode(CancellationToken? cancellation)
        {
            // The byte array inside this result is never set, so callers receive whatever default
            // HttpResult gives its data.
            var models = new HttpResult<byte[]>();

            await Task.CompletedTask;
            return models;
        }

        /// <summary>
        /// 忘记密码
        /// </summary>
        public async Task<HttpResult<UserRetrievePassOutput>> GetRetrievePassword(UserRetrievePassInput vm, CancellationToken? cancellation)
        {
            var models = new HttpResult<UserRetrievePassOutput>();

            await Task.CompletedTask;
            return models;
        }

        public async Task<HttpResult<VtrStaffByCs>> GetCs(CancellationToken? cancellation)
        {
            // There is no await here, so the method runs synchronously and returns a completed
            // task holding an empty result. This is the same observable outcome as the methods
            // that await Task.CompletedTask.
            HttpResult<VtrStaffByCs> httpResult = new HttpResult<VtrStaffByCs>();
            return httpResult;
        }

        public async Task<HttpResult<List<FactoryList>>> GetFactoryList(CancellationToken? cancellation)
        {
            HttpResult<List<FactoryList>> httpResult = new HttpResult<List<FactoryList>>();
            return httpResult;
        }

        public async Task<HttpPageResult<Factory>> GetFactoryPage(GetFactoryPageInput input, CancellationToken? cancellation, int index = 1)
        {
            // An empty page result; input and index are ignored, so every page number gives the
            // same result.
            HttpPageResult<Factory> httpResult = new HttpPageResult<Factory>();
            return httpResult;
        }

        public async Task<HttpResult<Factory>> GetFactory(string id, CancellationToken? cancellation)
        {
            // id is ignored; each call yields a new empty result whatever factory is asked for.
            HttpResult<Factory> httpResult = new HttpResult<Factory>();
            return httpResult;
        }

        public async Task<HttpResult<string>> SetInspFactory(SetInspFactoryInput model, CancellationToken? cancellation)
        {
            // Accepts model without storing it, so a following GetFactoryList or GetFactory shows
            // nothing from it.
            HttpResult<string> httpResult = new HttpResult<string>();
            return httpResult;
        }

        public async Task<HttpResult<List<WelcomeImg>>> GetAppWelcomeImgList(CancellationToken? cancellation)
        {
            var models = new HttpResult<List<WelcomeImg>>();

            await Task.CompletedTask;
            return models;
        }

        /// <summary>
        /// 获取系统配置信息
        /// </summary>
        public async Task<HttpResult<UserSetting>> GetUserSetting(CancellationToken? cancellation)
        {
            var models = new HttpResult<UserSetting>();

            await Task.CompletedTask;
            return models;
        }

        public async Task<HttpResult<List<UserContactList>>> GetContactEmail(CancellationToken? cancellation)
        {
            var models = new HttpResult<List<UserContactList>>();

            await Task.CompletedTask;
            return models;
        }

        public async Task<HttpResult<string>> SetContactEmail(SetContactEmailInput model, CancellationToken? cancellation)
        {
            // The submitted contact is discarded; GetContactEmail still returns an empty result
            // afterwards.
            var models = new HttpResult<string>();

            await Task.CompletedTask;
            return models;
        }

        public async Task<HttpResult<string>> DeleteAccount(string str, CancellationToken? cancellation)
        {
            // Removes nothing; the result is the same empty object whatever str holds.
            var models = new HttpResult<string>();

            await Task.CompletedTask;
            return models;
        }

        public async Task<HttpResult<string>> DeleteInspFactory(string id, CancellationToken? cancellation)
        {
            // Deletes nothing, and id is never read.
            var models = new HttpResult<string>();

            await Task.CompletedTask;
            return models;
        }

        public async Task<HttpResult<string>> DeleteContactEmail(string id, CancellationToken? cancellation = null)
        {
            // Returns an empty result for any id, including null.
            var models = new HttpResult<string>();

            await Task.CompletedTask;
            return models;
        }
    }
}
