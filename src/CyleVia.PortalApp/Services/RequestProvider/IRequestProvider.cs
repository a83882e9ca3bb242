/*
 * Declares the generic HTTP layer: typed GET, paged query, POST, PUT and DELETE calls wrapped in
 * result types, plus a token request that carries client credentials.
 */
using CyleVia.PortalApp.Services.Identity;
using System.Threading;

namespace CyleVia.PortalApp.Services.RequestProvider;

public interface IRequestProvider
{
    Task<HttpResult<TResult>> GetAsync<TResult>(string uri, CancellationToken? cancellation = null);

    Task<HttpAjaxResult> GetAjaxAsync(string uri, CancellationToken? cancellation = null);

    Task<HttpPageResult<TResult>> QueryAsync<TResult>(string uri, CancellationToken? cancellation = null);

    Task<HttpPageResult<TResult>> QueryAsync<TResult, TData>(string uri, TData data, CancellationToken? cancellation = null);

    Task<HttpResult<TResult>> PostAsync<TResult, TData>(string uri, TData data, Dictionary<string, string>? headers = null, CancellationToken? cancellation = null);

    /// <summary>
    /// When data is a Dictionary&lt;string, object&gt;, overload resolution picks the dictionary
    /// overload below over this object one, and a call that supplies only TResult never binds the
    /// two-type-argument form above.
    /// </summary>
    Task<HttpResult<TResult>> PostAsync<TResult>(string uri, object data, Dictionary<string, string>? headers = null, CancellationToken? cancellation = null);

    Task<HttpResult<TResult>> PostAsync<TResult>(string uri, Dictionary<string, object> data, Dictionary<string, string>? headers = null, CancellationToken? cancellation = null);

    Task<HttpResult<TResult>> PutAsync<TResult, TData>(string uri, TData data, Dictionary<string, string>? headers = null, CancellationToken? cancellation = null);

    Task<HttpResult<TResult>> DeleteAsync<TResult>(string uri, CancellationToken? cancellation = null);

    /// <summary>
    /// Unlike the other methods, data is a raw string, and clientId and clientSecret are passed as
    /// separate arguments.
    /// </summary>
    Task<HttpTokenResult> GetTokenAsync(string uri, string data, string clientId, string clientSecret, CancellationToken? cancellation = null);
}
