/*
 * Declares system lookups for countries, locations (as a single page, a list or a paged query) and
 * dictionary item lists, plus writes for contacts and error logs.
 */
using CyleVia.PortalApp.Models.Sys;
using System.Threading;

namespace CyleVia.PortalApp.Services.Sys;

public interface ISysService
{
    /// <summary>
    /// isValid is an int rather than a bool, and orderBy is a free-form string.
    /// </summary>
    Task<HttpResult<List<CyleVia.PortalApp.Models.Sys.Country>>> GetCountryList(int isValid, string orderBy, CancellationToken? cancellation = null);

    Task<HttpResult<CyleVia.PortalApp.Models.Sys.LocationPage>> GetLocation(int index = 1, CancellationToken? cancellation = null);

    /// <summary>
    /// locationRegionId and locationLevel default to -1, while parentId and countryId must always
    /// be supplied.
    /// </summary>
    Task<HttpResult<List<CyleVia.PortalApp.Models.Sys.Location>>> GetLocationList(int parentId, int countryId, CancellationToken? cancellation = null, int locationRegionId = -1, int locationLevel = -1);

    Task<HttpPageResult<CyleVia.PortalApp.Models.Sys.LocationPage>> GetLocationPage(GetLocationPageInput input, CancellationToken? cancellation = null, int index = 1);

    Task<HttpResult<string>> SetContact(string str, CancellationToken? cancellation);

    Task<HttpResult<List<DictItem>>> GetInspLevelList(CancellationToken? cancellation = null);

    Task<HttpResult<List<DictItem>>> GetInspAqlList(CancellationToken? cancellation = null);

    Task<HttpResult<string>> SetErrorLog(CyleVia.PortalApp.Models.Sys.SetErrorLogInput input, CancellationToken? cancellation);
}
