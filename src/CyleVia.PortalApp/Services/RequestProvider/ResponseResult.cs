/*
 * Carries a JSON reply's ok flag, message, code, data payload and per-key error list, each read
 * from the JSON name in its attribute.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.Services.RequestProvider;

public class ResponseResult
{
    #region Properties

    [JsonProperty("ok")]
    public bool Ok { get; set; }

    [JsonProperty("msg")]
    public string Msg { get; set; }

    [JsonProperty("code")]
    public string Code { get; set; }

    [JsonProperty("data")]
    public object Data { get; set; }

    [JsonProperty("errorList")]
    public Dictionary<string, string> ErrorList { get; set; }

    #endregion
}
