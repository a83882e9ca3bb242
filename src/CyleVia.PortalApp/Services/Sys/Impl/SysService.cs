/*
 * Builds REST endpoint URLs for reference data (countries, locations and dictionary items) and for
 * feedback and error-log submissions. Each URL goes to the injected IRequestProvider, and its
 * result is returned unchanged. Every URL is rooted at _appSetting.Settings.OrderApi, which is
 * read at call time rather than cached. Methods keep no state between calls and forward the
 * optional cancellation token as given. Each awaits with ConfigureAwait(false), so nothing after
 * the await depends on the caller's synchronization context.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Sys;
using CyleVia.PortalApp.Services.RequestProvider;
using Location = CyleVia.PortalApp.Models.Sys.Location;


namespace CyleVia.PortalApp.Services.Sys.Impl
{
    public class SysService : ISysService
    {
        private readonly IRequestProvider _requestProvider;
        private readonly AppSetting _appSetting;

        private const string ApiUrlCountryBase = "api/v1/countries";
        private const string ApiUrlLocationBase = "api/v1/locations";
        private const string ApiUrlFeedbackBase = "api/v1/feedbacks";
        private const string ApiUrlDictItemsBase = "api/v1/dict-items";
        private const string ApiUrlLogBase = "api/v1/log";

        public SysService(AppSetting appSetting, IRequestProvider requestProvider)
        {
            _appSetting = appSetting;
            _requestProvider = requestProvider;
        }

        public async Task<HttpResult<List<Country>>> GetCountryList(int isValid, string orderBy, CancellationToken? cancellation = null)
        {
            // Values are interpolated into the query as given; e.g. isValid 1 and orderBy "name"
            // yield api/v1/countries?isValid=1&orderBy=name.
            var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiUrlCountryBase}?isValid={isValid}&orderBy={orderBy}");

            var result = await _requestProvider.GetAsync<List<Country>>(url, cancellation).ConfigureAwait(false);
            return result;
        }

        public async Task<HttpResult<LocationPage>> GetLocation(int index = 1, CancellationToken? cancellation = null)
        {
            // index goes in the path, not the query: index 2 requests api/v1/locations/2, the same
            // base that GetLocationPage extends with a page size.
            var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiUrlLocationBase}/{index}");

            var result = await _requestProvider.GetAsync<LocationPage>(url, cancellation).ConfigureAwait(false);
            return result;
        }

        public async Task<HttpResult<List<Location>>> GetLocationList(int parentId, int countryId, CancellationToken? cancellation = null, int locationRegionId = -1, int locationLevel = -1)
        {
            // All four filters are always sent, and the -1 defaults appear literally, e.g.
            // locationRegionId=-1&locationLevel=-1 when region and level are not supplied.
            var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiUrlLocationBase}?parentId={parentId}&countryId={countryId}&locationRegionId={locationRegionId}&locationLevel={locationLevel}");

            var result = await _requestProvider.GetAsync<List<Location>>(url, cancellation).ConfigureAwait(false);
            return result;
        }

        public async Task<HttpPageResult<LocationPage>> GetLocationPage(GetLocationPageInput input, CancellationToken? cancellation = null, int index = 1)
        {
            // Page size is fixed at 20 in the path, so index 3 requests api/v1/locations/3/20; the
            // filter object goes to QueryAsync separately from the URL.
            var url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, $"{ApiUrlLocationBase}/{index}/{20}");

            var result = await _requestProvider.QueryAsync<LocationPage, GetLocationPageInput>(url, input, cancellation).ConfigureAwait(false);
            return result;
        }

        public async Task<HttpResult<string>> SetContact(string str, CancellationToken? cancellation)
        {
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlFeedbackBase + "/contact-us");

            // The anonymous object's property name Remarks is what the provider receives, so
            // renaming it changes the submitted field name.
            var result = await _requestProvider.PostAsync<string>(url, new { Remarks = str }, null, cancellation).ConfigureAwait(false);
            return result;
        }

        public async Task<HttpResult<List<DictItem>>> GetInspLevelList(CancellationToken? cancellation = null)
        {
            // Both dictionary lookups share ApiUrlDictItemsBase and differ only in the suffix,
            // insp-levels here and aql in GetInspAqlList.
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlDictItemsBase + "/insp-levels");

            var result = await _requestProvider.GetAsync<List<DictItem>>(url, cancellation).ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// 获取验货标准
        /// </summary>
        public async Task<HttpResult<List<DictItem>>> GetInspAqlList(CancellationToken? cancellation = null)
        {
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlDictItemsBase + "/aql");

            var result = await _requestProvider.GetAsync<List<DictItem>>(url, cancellation).ConfigureAwait(false);
            return result;
        }

        /// <summary>
        /// 提交错误日志
        /// </summary>
        public async Task<HttpResult<string>> SetErrorLog(SetErrorLogInput input, CancellationToken? cancellation)
        {
            string url = UriHelper.CombineUri(_appSetting.Settings.OrderApi, ApiUrlLogBase + "/error");

            // Unlike SetContact, the typed overload posts the caller's input object itself instead
            // of wrapping a string.
            var result = await _requestProvider.PostAsync<string, SetErrorLogInput>(url, input, null, cancellation).ConfigureAwait(false);
            return result;
        }
    }
}
