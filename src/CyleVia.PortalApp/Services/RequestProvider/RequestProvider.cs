using System.Net;
using CommunityToolkit.Mvvm.Messaging;
using IdentityModel.Client;
using Newtonsoft.Json;
using CyleVia.PortalApp.Common;
using CyleVia.PortalApp.Extensions;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Token;
using CyleVia.PortalApp.Services.AppEnvironment;

namespace CyleVia.PortalApp.Services.RequestProvider;

/// <summary>
/// Holds no per-call state beyond the shared client and the settings service; each call's id,
/// headers and content live in its own request and lambda.
/// </summary>
public class RequestProvider : IRequestProvider
{
    /// <summary>
    /// One HttpClient is built on first use and shared by every call. Only the bearer token is set
    /// on it; headers for one call, and the token call's client credentials, go on that request.
    /// </summary>
    private readonly Lazy<HttpClient> _httpClient = new(() =>
    {
        // When the platform service supplies no handler, the client falls back to the default
        // HttpClient handler.
        HttpMessageHandler handler = new HttpsClientHandlerService().GetPlatformMessageHandler();
        HttpClient client;
        if (handler != null)
        {
             client = new HttpClient(handler);
        }
        else
        {
             client = new HttpClient();
        }
        
        // The 30-second limit covers every call through this client, the token call included; for
        // the wrapped calls the resulting exception is mapped in their catch blocks.
        client.Timeout = TimeSpan.FromSeconds(30);
        // Being a default header, Accept: application/json is sent on every request, the
        // form-encoded token call as well.
        client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
        return client;
    });
    /// <summary>
    /// Supplies the access token read on each call and is cleared when HandleResponse sees a 401.
    /// </summary>
    private readonly ISettingService _settingService;

    public RequestProvider(ISettingService settingService)
    {
        _settingService = settingService;
    }

    /// <summary>
    /// Reads one result: the body is deserialized into HttpResult&lt;TResult&gt;, and an exception
    /// or non-success status comes back as a result object, not thrown.
    /// </summary>
    public async Task<HttpResult<TResult>> GetAsync<TResult>(string uri, CancellationToken? cancellation = null)
    {
        HttpResult<TResult> returnRes = await HandleRequestAsync<HttpResult<TResult>>(uri, async (requestId) =>
        {
            // Fetching the client inside the lambda re-applies the current access token, so a
            // token saved after login is used by the next call.
            var httpClient = GetOrCreateHttpClient();
            // A null token picks the overload without one; the same pattern repeats in each method
            // below.
            HttpResponseMessage response = cancellation == null
                ? await httpClient.GetAsync(uri).ConfigureAwait(false)
                : await httpClient.GetAsync(uri, cancellation.Value).ConfigureAwait(false);

            HttpResult<TResult> result = await HandleResponse<HttpResult<TResult>>(requestId, response).ConfigureAwait(false);
            return result;
        });

        return returnRes;
    }

    /// <summary>
    /// Same GET as GetAsync, but the body maps to HttpAjaxResult, whose flag is Success rather than
    /// Ok, and a 401 reply does not log the user out.
    /// </summary>
    public async Task<HttpAjaxResult> GetAjaxAsync(string uri, CancellationToken? cancellation = null)
    {
        HttpAjaxResult returnRes = await HandleAjaxRequestAsync<HttpAjaxResult>(uri, async (requestId) =>
        {
            var httpClient = GetOrCreateHttpClient();
            HttpResponseMessage response = cancellation == null
                ? await httpClient.GetAsync(uri).ConfigureAwait(false)
                : await httpClient.GetAsync(uri, cancellation.Value).ConfigureAwait(false);

            HttpAjaxResult result = await HandleAjaxResponse(requestId, response).ConfigureAwait(false);
            return result;
        });

        return returnRes;
    }

    /// <summary>
    /// Same as GetAsync except the body is deserialized into the paged shape
    /// HttpPageResult&lt;TResult&gt;.
    /// </summary>
    public async Task<HttpPageResult<TResult>> QueryAsync<TResult>(string uri, CancellationToken? cancellation = null)
    {
        HttpPageResult<TResult> returnRes = await HandleRequestAsync<HttpPageResult<TResult>>(uri, async (requestId) =>
        {
            var httpClient = GetOrCreateHttpClient();
            HttpResponseMessage response = cancellation == null
                ? await httpClient.GetAsync(uri).ConfigureAwait(false)
                : await httpClient.GetAsync(uri, cancellation.Value).ConfigureAwait(false);

            HttpPageResult<TResult> result = await HandleResponse<HttpPageResult<TResult>>(requestId, response).ConfigureAwait(false);
            return result;
        });

        return returnRes;
    }

    /// <summary>
    /// Sends a POST whose body is data serialized to JSON, and reads a paged result; unlike
    /// PostAsync it takes no extra headers.
    /// </summary>
    public async Task<HttpPageResult<TResult>> QueryAsync<TResult, TData>(string uri, TData data, CancellationToken? cancellation = null)
    {
        HttpPageResult<TResult> returnRes = await HandleRequestAsync<HttpPageResult<TResult>>(uri, async (requestId) =>
        {
            var httpClient = GetOrCreateHttpClient();

            // StringContent defaults to text/plain with charset utf-8; the next line replaces that
            // with plain application/json, dropping the charset while the bytes stay UTF-8.
            StringContent content = new StringContent(JsonConvert.SerializeObject(data));
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");

            HttpResponseMessage response = cancellation == null
                ? await httpClient.PostAsync(uri, content).ConfigureAwait(false)
                : await httpClient.PostAsync(uri, content, cancellation.Value).ConfigureAwait(false);

            HttpPageResult<TResult> result = await HandleResponse<HttpPageResult<TResult>>(requestId, response).ConfigureAwait(false);
            return result;
        });

        return returnRes;
    }

    /// <summary>
    /// TResult cannot be inferred from the arguments, so callers name both type arguments; the
    /// three PostAsync overloads differ only in the declared data type and all serialize with
    /// JsonConvert before PostInternalAsync.
    /// </summary>
    public async Task<HttpResult<TResult>> PostAsync<TResult, TData>(string uri, TData data, Dictionary<string, string> headers = null, CancellationToken? cancellation = null)
    {
        var jsonData = JsonConvert.SerializeObject(data);
        var res = await PostInternalAsync<TResult>(uri, jsonData, headers, cancellation);

        return res;
    }

    /// <summary>
    /// Serves anonymous types and any other value; a null data serializes to the JSON text null.
    /// </summary>
    public async Task<HttpResult<TResult>> PostAsync<TResult>(string uri, object data, Dictionary<string, string>? headers = null, CancellationToken? cancellation = null)
    {
        var jsonData = JsonConvert.SerializeObject(data);
        var res = await PostInternalAsync<TResult>(uri, jsonData, headers, cancellation);

        return res;
    }

    /// <summary>
    /// Chosen over the object overload when the argument's static type is Dictionary&lt;string,
    /// object&gt;; its keys become JSON property names.
    /// </summary>
    public async Task<HttpResult<TResult>> PostAsync<TResult>(string uri, Dictionary<string, object> data, Dictionary<string, string> headers = null, CancellationToken? cancellation = null)
    {
        var jsonData = JsonConvert.SerializeObject(data);
        var res = await PostInternalAsync<TResult>(uri, jsonData, headers, cancellation);

        return res;
    }

    /// <summary>
    /// data is already JSON text here. Headers go on the request before the content is set, and
    /// each key replaces any value of the same name on this request only.
    /// </summary>
    private async Task<HttpResult<TResult>> PostInternalAsync<TResult>(string uri, string data, Dictionary<string, string> headers = null, CancellationToken? cancellation = null)
    {
        HttpResult<TResult> returnRes = await HandleRequestAsync<HttpResult<TResult>>(uri, async (requestId) =>
        {
            var httpClient = GetOrCreateHttpClient();
            var request = new HttpRequestMessage(HttpMethod.Post, uri);

            if (headers is not null) AddHeaderParameter(request, headers);

            StringContent content = new StringContent(data);
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            request.Content = content;

            HttpResponseMessage response = cancellation == null
                ? await httpClient.SendAsync(request).ConfigureAwait(false)
                : await httpClient.SendAsync(request, cancellation.Value).ConfigureAwait(false);

            HttpResult<TResult> result = await HandleResponse<HttpResult<TResult>>(requestId, response).ConfigureAwait(false);
            return result;
        });

        return returnRes;
    }

    /// <summary>
    /// Mirrors PostInternalAsync with the PUT verb, but serializes data itself instead of taking
    /// JSON text.
    /// </summary>
    public async Task<HttpResult<TResult>> PutAsync<TResult, TData>(string uri, TData data, Dictionary<string, string>? headers = null, CancellationToken? cancellation = null)
    {
        HttpResult<TResult> returnRes = await HandleRequestAsync<HttpResult<TResult>>(uri, async (requestId) =>
        {
            var httpClient = GetOrCreateHttpClient();
            var request = new HttpRequestMessage(HttpMethod.Put, uri);

            if (headers is not null) AddHeaderParameter(request, headers);

            StringContent content = new StringContent(JsonConvert.SerializeObject(data));
            content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
            request.Content = content;

            HttpResponseMessage response = cancellation == null
                ? await httpClient.SendAsync(request).ConfigureAwait(false)
                : await httpClient.SendAsync(request, cancellation.Value).ConfigureAwait(false);

            HttpResult<TResult> result = await HandleResponse<HttpResult<TResult>>(requestId, response).ConfigureAwait(false);
            return result;
        });

        return returnRes;
    }

    /// <summary>
    /// Sends no body; the reply goes through the same status mapping as GET, so a 401 here also
    /// logs the user out.
    /// </summary>
    public async Task<HttpResult<TResult>> DeleteAsync<TResult>(string uri, CancellationToken? cancellation = null)
    {
        HttpResult<TResult> returnRes = await HandleRequestAsync<HttpResult<TResult>>(uri, async (requestId) =>
        {
            var httpClient = GetOrCreateHttpClient();
            HttpResponseMessage response = cancellation == null
                ? await httpClient.DeleteAsync(uri).ConfigureAwait(false)
                : await httpClient.DeleteAsync(uri, cancellation.Value).ConfigureAwait(false);

            HttpResult<TResult> result = await HandleResponse<HttpResult<TResult>>(requestId, response).ConfigureAwait(false);
            return result;
        });

        return returnRes;
    }

    /// <summary>
    /// Not wrapped by HandleRequestAsync, so a network failure, timeout or cancellation reaches the
    /// caller as an exception; only HTTP replies become an HttpTokenResult. data must already be
    /// form-encoded text.
    /// </summary>
    public async Task<HttpTokenResult> GetTokenAsync(string uri, string data, string clientId, string clientSecret, CancellationToken? cancellation = null)
    {
        DebugInfo("PostTokenAsync: " + uri);
        // Passing false skips SetBearerToken, so the shared client's default Authorization header
        // stays as the last call left it.
        var httpClient = GetOrCreateHttpClient(addBearerToken: false);
        var request = new HttpRequestMessage(HttpMethod.Post, uri);

        // Basic authentication is added, to this request alone, only when both the client id and
        // the secret are non-blank.
        if (!string.IsNullOrWhiteSpace(clientId) && !string.IsNullOrWhiteSpace(clientSecret))
        {
            AddBasicAuthenticationHeader(request, clientId, clientSecret);
        }

        StringContent content = new StringContent(data);
        // The token endpoint takes form fields, so the media type is form-urlencoded while the
        // reply is still parsed as JSON.
        content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
        request.Content = content;

        var response = cancellation == null
            ? await httpClient.SendAsync(request).ConfigureAwait(false)
            : await httpClient.SendAsync(request, cancellation.Value).ConfigureAwait(false);

        HttpTokenResult result = await HandleTokenResponse<HttpTokenResult>(response).ConfigureAwait(false);

        return result;
    }

    #region Private methods

    /// <summary>
    /// Repeats the caller's blank checks, so a null request or blank credential leaves the request
    /// unchanged; otherwise the Basic scheme value is built from the id and secret.
    /// </summary>
    private static void AddBasicAuthenticationHeader(HttpRequestMessage request, string clientId, string clientSecret)
    {
        if (request == null)
        {
            return;
        }

        if (string.IsNullOrWhiteSpace(clientId) || string.IsNullOrWhiteSpace(clientSecret))
        {
            return;
        }

        request.Headers.Authorization = new BasicAuthenticationHeaderValue(clientId, clientSecret);
    }

    /// <summary>
    /// On a 2xx the body is read as a UserToken and wrapped with Ok true, so an empty body still
    /// gives Ok true with a null Token. Unlike HandleResponse there is no empty-message default and
    /// no logout on 401.
    /// </summary>
    private static async Task<HttpTokenResult> HandleTokenResponse<TResult>(HttpResponseMessage response)
    {
        string resJson = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        DebugInfo($"REQ Status: {(int)response.StatusCode}, Content: {resJson}");

        if (response.IsSuccessStatusCode)
        {
            var userToken = JsonConvert.DeserializeObject<UserToken>(resJson);
            var tokenResult = new HttpTokenResult { Ok = true, Token = userToken };

            return tokenResult;
        }

        // MediaType holds only the type, so application/json; charset=utf-8 still matches, while
        // application/problem+json falls to the generic failure.
        if (response.Content.Headers.ContentType?.MediaType == "application/json")
        {
            // The error body is deserialized straight into HttpTokenResult, so the server's own
            // fields fill it.
            var tokenResult = JsonConvert.DeserializeObject<HttpTokenResult>(resJson);

            if (tokenResult != null)
            {
                return tokenResult;
            }
        }

        return new HttpTokenResult { Ok = false, Error = "Request failed." };
    }

    /// <summary>
    /// Only ever returns the one lazy client; with the default true it sets the token read from
    /// settings at this moment as the shared client's bearer header.
    /// </summary>
    private HttpClient GetOrCreateHttpClient(bool addBearerToken = true)
    {
        HttpClient httpClient = _httpClient.Value;

        string accessToken = _settingService.AccessToken;

        if (addBearerToken)
        {
            httpClient.SetBearerToken(accessToken);
        }

        return httpClient;
    }

    /// <summary>
    /// Runs one request and converts any exception thrown inside it, including one from
    /// HandleResponse's JSON parsing, into a failed TResult; the new() constraint lets it build
    /// those results itself.
    /// </summary>
    private async Task<TResult> HandleRequestAsync<TResult>(string url, Func<string, Task<TResult>> requestAsync) where TResult : HttpResultBase, new()
    {
        // The N format gives 32 hex digits with no dashes; the first 8, e.g. 3f2a9c1b, tag the REQ
        // and RES trace lines of one call.
        var requestId = Guid.NewGuid().ToString("N").Substring(0, 8);

        try
        {
            DebugInfo("REQ-" + requestId + ": " + url);

            TResult result = await requestAsync(requestId);

            return result;
        }
        catch (UriFormatException ex)
        {
            // Reported, then mapped to an error-level result, so the caller sees Ok false instead
            // of an exception.
            DebugInfo($"REQ-{requestId} ERR: {url}: {ex.Message}");
            TextHelper.SendSentryException(ex, "");

            TResult uriFormatResult = new TResult
            {
                Ok = false,
                ErrorLevel = ErrorLevel.Error,
                Msg = "Invalid uri."
            };

            return uriFormatResult;
        }
        catch (TimeoutException ex)
        {
            // A timeout raised as some other exception type is matched by its message in the
            // general catch below.
            DebugInfo($"REQ-{requestId} ERR: {url}: {ex.Message}");
            TextHelper.SendSentryException(ex, "");

            TResult timeoutResult = new TResult
            {
                Ok = false,
                ErrorLevel = ErrorLevel.Error,
                Msg = "Request timeout."
            };

            return timeoutResult;
        }
        catch (Exception ex)
        {
            var errorMsg = ex.Message ?? "";

            DebugInfo($"REQ-{requestId} ERR: {url}: {errorMsg}");

            // Cancellation is told apart by message text, not by exception type, and is checked
            // first: a message containing both phrases counts as a cancel, gets ErrorLevel.None
            // and is not reported.
            if (errorMsg.Contains("The operation was canceled", StringComparison.OrdinalIgnoreCase))
            {

                TResult cancelResult = new TResult
                {
                    Ok = false,
                    ErrorLevel = ErrorLevel.None,
                    Msg = "Request was canceled."
                };

                return cancelResult;
            }
            else
            {
                // Each non-cancel failure is reported, then mapped to Request timeout. when its
                // message names HttpClient.Timeout, else to the generic Request error. below.
                TextHelper.SendSentryException(ex, "");

                if (errorMsg.Contains("HttpClient.Timeout", StringComparison.OrdinalIgnoreCase))
                {
                    TResult timeoutResult = new TResult
                    {
                        Ok = false,
                        ErrorLevel = ErrorLevel.Error,
                        Msg = "Request timeout."
                    };

                    return timeoutResult;
                }
			}

			TResult result = new TResult
			{
				Ok = false,
				ErrorLevel = ErrorLevel.Error,
				Msg = "Request error."
			};

			return result;
		}
	}

	/// <summary>
	/// Same exception mapping as HandleRequestAsync, written out for HttpAjaxResult, which carries
	/// Success in place of Ok.
	/// </summary>
	private async Task<HttpAjaxResult> HandleAjaxRequestAsync<TResult>(string url, Func<string, Task<HttpAjaxResult>> requestAsync) where TResult : new()
	{
        var requestId = Guid.NewGuid().ToString("N").Substring(0, 8);

        try
        {
            DebugInfo("REQ-" + requestId + ": " + url);

            HttpAjaxResult result = await requestAsync(requestId);

            return result;
        }
        catch (UriFormatException ex)
        {
            DebugInfo($"REQ-{requestId} ERR: {url}: {ex.Message}");
            TextHelper.SendSentryException(ex, "");

            return new HttpAjaxResult
            {
                Success = false,
                ErrorLevel = ErrorLevel.Error,
                Msg = "Invalid uri."
            };
        }
        catch (TimeoutException ex)
        {
            DebugInfo($"REQ-{requestId} ERR: {url}: {ex.Message}");
            TextHelper.SendSentryException(ex, "");

            return new HttpAjaxResult
            {
                Success = false,
                ErrorLevel = ErrorLevel.Error,
                Msg = "Request timeout."
            };
        }
        catch (Exception ex)
        {
            var errorMsg = ex.Message ?? "";

            DebugInfo($"REQ-{requestId} ERR: {url}: {errorMsg}");

            // Same cancel-first rule: a cancel gets ErrorLevel.None and no report.
            if (errorMsg.Contains("The operation was canceled", StringComparison.OrdinalIgnoreCase))
            {
                return new HttpAjaxResult
                {
                    Success = false,
                    ErrorLevel = ErrorLevel.None,
                    Msg = "Request was canceled."
                };
            }
            else
            {
                TextHelper.SendSentryException(ex, "");

                if (errorMsg.Contains("HttpClient.Timeout", StringComparison.OrdinalIgnoreCase))
                {
                    return new HttpAjaxResult
                    {
                        Success = false,
                        ErrorLevel = ErrorLevel.Error,
                        Msg = "Request timeout."
                    };
                }
            }

            return new HttpAjaxResult
            {
                Success = false,
                ErrorLevel = ErrorLevel.Error,
                Msg = "Request error."
            };
        }
    }

    /// <summary>
    /// Picks the result in this order: 2xx, 404, 401, a JSON error body, then a generic failure;
    /// because 404 and 401 are checked first, their bodies never reach the result even when they
    /// are JSON.
    /// </summary>
    private async Task<TResult> HandleResponse<TResult>(string requestId, HttpResponseMessage response) where TResult : HttpResultBase, new()
    {
        // The body is read into a string once here; each branch below works from that string.
        string resJson = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        DebugInfo($"RES-{requestId}: {(int)response.StatusCode}, {response.RequestMessage.RequestUri}, Content: {resJson}");

        if (response.IsSuccessStatusCode)
        {
            // The success body is returned as parsed, without the empty-message default applied to
            // error bodies below. An empty body, such as a 204, is a success with no data.
            var result = JsonConvert.DeserializeObject<TResult>(resJson);
            return result ?? new TResult { Ok = true };
        }

        if (response.StatusCode == HttpStatusCode.NotFound)
        {
            TResult notFoundResult = new TResult
            {
                Ok = false,
                ErrorLevel = ErrorLevel.Error,
                Msg = "Resource was not found."
            };

            return notFoundResult;
        }

        // A 401 from any call routed through this method logs the user out: the saved token and
        // the Account preference are cleared and subscribers get a LoggedInUserChangedMessage
        // before the failure result is returned.
        if (response.StatusCode == HttpStatusCode.Unauthorized)
        {
            _settingService.ClearToken();
            Preferences.Default.Set("Account", "");
            WeakReferenceMessenger.Default.Send(new LoggedInUserChangedMessage(""));

            TResult unauthorizedResult = new TResult
            {
                Ok = false,
                ErrorLevel = ErrorLevel.Error,
                Msg = "You are not logged in yet, please log in."
            };

            return unauthorizedResult;
        }

        // A non-JSON error body, such as an HTML error page, skips this branch and ends as the
        // generic failure.
        if (response.Content.Headers.ContentType?.MediaType == "application/json")
        {
            var result = JsonConvert.DeserializeObject<TResult>(resJson);

            if (result != null)
            {
                // A parsed body with Ok false and a blank Msg gets the default Request failed! at
                // error level, the exclamation mark setting it apart from the final generic
                // message; a body with Ok true is returned as is, so Ok can be true on a non-2xx
                // status.
                if (!result.Ok && string.IsNullOrWhiteSpace(result.Msg))
                {
                    result.ErrorLevel = ErrorLevel.Error;
                    result.Msg = "Request failed!";
                }

                return result;
            }
        }

        // Reached when the error body is not JSON, or is JSON that deserializes to null.
        TResult unknownResult = new TResult
        {
            Ok = false,
            ErrorLevel = ErrorLevel.Error,
            Msg = "Request failed."
        };

        return unknownResult;
    }

    /// <summary>
    /// Follows HandleResponse's order minus the 401 branch, so an unauthorized reply keeps the
    /// stored token and falls through to the JSON or generic failure; it touches no settings, which
    /// lets it be static.
    /// </summary>
    private static async Task<HttpAjaxResult> HandleAjaxResponse(string requestId, HttpResponseMessage response)
    {
        string resJson = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
        DebugInfo($"RES-{requestId}: {(int)response.StatusCode}, {response.RequestMessage.RequestUri}, Content: {resJson}");

        if (response.IsSuccessStatusCode)
        {
            var result = JsonConvert.DeserializeObject<HttpAjaxResult>(resJson);
            // An empty success body yields Success true with nothing else set.
            return result ?? new HttpAjaxResult { Success = true };
        }

        if (response.StatusCode == HttpStatusCode.NotFound)
        {
            return new HttpAjaxResult
            {
                Success = false,
                ErrorLevel = ErrorLevel.Error,
                Msg = "Resource was not found."
            };
        }

        if (response.Content.Headers.ContentType?.MediaType == "application/json")
        {
            var result = JsonConvert.DeserializeObject<HttpAjaxResult>(resJson);

            if (result != null)
            {
                // Same default as HandleResponse: Success false with a blank Msg gets Request
                // failed! at error level.
                if (!result.Success && string.IsNullOrWhiteSpace(result.Msg))
                {
                    result.ErrorLevel = ErrorLevel.Error;
                    result.Msg = "Request failed!";
                }

                return result;
            }
        }

        return new HttpAjaxResult
        {
            Success = false,
            ErrorLevel = ErrorLevel.Error,
            Msg = "Request failed."
        };

    }

    /// <summary>
    /// Writes onto this request's headers alone; the shared client's defaults are left as they are.
    /// </summary>
    private static void AddHeaderParameter(HttpRequestMessage request, Dictionary<string, string> headers)
    {
        if (request == null)
        {
            return;
        }

        if (headers == null)
        {
            return;
        }
    
        foreach (var param in headers)
        {
            // Remove before Add replaces rather than appends, e.g. an existing X-Id of a plus
            // headers[X-Id] = b leaves only b. A content header name such as Content-Type throws
            // here, and HandleRequestAsync turns that into Request error.
            request.Headers.Remove(param.Key);
            request.Headers.Add(param.Key, param.Value);
        }
    }

    private static void DebugInfo(string msg)
    {
    }

    #endregion
}
