/*
 * Typed envelopes for deserialized server JSON responses. HttpResultBase carries the outcome flag,
 * error level, code, HTTP status, message and per-key errors. HttpResult<T> adds a single Data
 * payload and HttpPageResult<T> adds a page of rows with page number and record count. HttpResult
 * fixes the payload to string. HttpTokenResult and HttpAjaxResult are separate shapes that do not
 * derive from the base, and HttpResultCode holds string result-code constants.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Token;

namespace CyleVia.PortalApp.Services;

public class HttpResultBase
{
    #region Properties

    public bool Ok { get; set; }
    public ErrorLevel ErrorLevel { get; set; }
    public string Code { get; set; }
    public int HttpStatus { get; set; }
    public string Msg { get; set; }

    /// <summary>
    /// Keyed error messages, stored as string to string.
    /// </summary>
    public Dictionary<string, string> Errors { get; set; }
    #endregion
}

public class HttpTokenResult
{
    #region Properties

    public bool Ok { get; set; }
    public int HttpStatus { get; set; }
    public string Error { get; set; }

    /// <summary>
    /// Newtonsoft reads and writes this property under the JSON name "error_description", so
    /// renaming the C# property leaves the JSON unchanged.
    /// </summary>
    [JsonProperty("error_description")]
    public string ErrorDescription { get; set; }

    public UserToken Token { get; set; }
    #endregion
}
public class HttpPageResult<T> : HttpResultBase
{
    public HttpPageResult()
    {
    }
    /// <summary>
    /// Chains to the parameterless constructor first, so setup added there also runs for this
    /// overload.
    /// </summary>
    public HttpPageResult(bool ok) : this()
    {
        Ok = ok;
    }
    public HttpPageResultList<T> Data { get; set; }
}

public class HttpPageResultList<T>
{
    public int Page { get; set; }

    /// <summary>
    /// The JSON field is "count", not "RecordCount".
    /// </summary>
    [JsonProperty("count")]
    public int RecordCount { get; set; }
    public IList<T> Result { get; set; }
}
public class HttpResult<T> : HttpResultBase
{
    public HttpResult()
    {
    }
    public HttpResult(bool ok) : this()
    {
        Ok = ok;
    }
    public T Data { get; set; }
}
/// <summary>
/// The string-payload case, so callers don't have to spell out HttpResult&lt;string&gt;.
/// </summary>
public class HttpResult : HttpResult<string>
{
    public HttpResult() { }
    public HttpResult(bool ok) : base(ok) { }
}

public class HttpAjaxResult
{
    #region Properties

    public bool Success { get; set; }
    public ErrorLevel ErrorLevel { get; set; }
    public string Code { get; set; }
    public string Data { get; set; }
    public string Msg { get; set; }

    public Dictionary<string, string> Args { get; set; }
    #endregion
}

public class HttpResultCode
{
    public const string RequestError = "400Error";
    public const string UnAuthenticated = "401UnAuthenticated";
    public const string Forbidden = "403Forbidden";

    public const string NotFound = "404NotFound";

    public const string ServerError = "500Forbidden";
}
