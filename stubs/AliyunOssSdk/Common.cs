// Stand-in for the Aliyun OSS SDK's shared pieces: OssException (Common), ServiceResponse
// (Common.Communication), the V1 request signing helpers (Common.Utils), the XML error body
// (Model) and StringValueAttribute (Util). The namespaces follow the app's vendored copy.
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace CyleVia.PortalApp.Services.AliyunOssSdk.Common
{
    /// <summary>An error answer of the OSS service (non-2xx), with the code from its XML body.</summary>
    public class OssException : Exception
    {
        public OssException(string errorCode, string message, string requestId, string hostId, HttpStatusCode statusCode)
            : base(message) => (ErrorCode, RequestId, HostId, StatusCode) = (errorCode, requestId, hostId, statusCode);
        public string ErrorCode { get; }
        public string RequestId { get; }
        public string HostId { get; }
        public HttpStatusCode StatusCode { get; }
    }
}

namespace CyleVia.PortalApp.Services.AliyunOssSdk.Common.Communication
{
    /// <summary>One HTTP answer of the service: status, headers and the body read into memory.</summary>
    public class ServiceResponse : IDisposable
    {
        internal ServiceResponse(HttpResponseMessage response)
        {
            StatusCode = response.StatusCode;
            foreach (var h in response.Headers.Concat(response.Content.Headers)) Headers[h.Key] = string.Join(",", h.Value);
            var body = new MemoryStream();
            response.Content.ReadAsStream().CopyTo(body);
            body.Position = 0;
            Content = body;
            response.Dispose();
        }
        public HttpStatusCode StatusCode { get; }
        public IDictionary<string, string> Headers { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Stream Content { get; }
        public bool IsSuccessful() => (int)StatusCode is >= 200 and < 300;
        public string Header(string name) => Headers.TryGetValue(name, out var v) ? v : null;
        public void Dispose() => Content.Dispose();
    }
}

namespace CyleVia.PortalApp.Services.AliyunOssSdk.Common.Utils
{
    /// <summary>OSS V1 signing: HMAC-SHA1 over VERB, Content-MD5, Content-Type, Date, x-oss-* headers and the resource.</summary>
    public static class OssUtils
    {
        static readonly HashSet<string> SubResources = ["acl", "uploads", "uploadId", "partNumber", "security-token", "x-oss-process", "response-content-type",
            "response-content-language", "response-expires", "response-cache-control", "response-content-disposition", "response-content-encoding"];

        /// <summary>"/bucket/key" plus the sub-resource parameters, sorted, unencoded.</summary>
        public static string CanonicalResource(string bucket, string key, IEnumerable<KeyValuePair<string, string>> parameters)
        {
            var sub = parameters.Where(p => SubResources.Contains(p.Key)).OrderBy(p => p.Key, StringComparer.Ordinal)
                .Select(p => string.IsNullOrEmpty(p.Value) ? p.Key : $"{p.Key}={p.Value}").ToList();
            return $"/{bucket}/{key}" + (sub.Count > 0 ? "?" + string.Join("&", sub) : "");
        }

        public static string ComputeSignature(string secret, string verb, string contentMd5, string contentType, string date,
            IEnumerable<KeyValuePair<string, string>> ossHeaders, string resource)
        {
            var headers = string.Concat(ossHeaders.Select(h => (K: h.Key.ToLowerInvariant(), V: h.Value.Trim()))
                .OrderBy(h => h.K, StringComparer.Ordinal).Select(h => $"{h.K}:{h.V}\n"));
            var text = $"{verb}\n{contentMd5}\n{contentType}\n{date}\n{headers}{resource}";
            return Convert.ToBase64String(HMACSHA1.HashData(Encoding.UTF8.GetBytes(secret), Encoding.UTF8.GetBytes(text)));
        }
    }
}

namespace CyleVia.PortalApp.Services.AliyunOssSdk.Model
{
    /// <summary>The XML &lt;Error&gt; body of a failed request.</summary>
    public class ErrorResult
    {
        public string Code { get; set; }
        public string Message { get; set; }
        public string RequestId { get; set; }
        public string HostId { get; set; }

        public static ErrorResult Parse(Stream xml)
        {
            try
            {
                var e = XElement.Load(xml);
                return new ErrorResult { Code = (string)e.Element("Code"), Message = (string)e.Element("Message"), RequestId = (string)e.Element("RequestId"), HostId = (string)e.Element("HostId") };
            }
            catch (System.Xml.XmlException) { return new ErrorResult(); }
        }
    }
}

namespace CyleVia.PortalApp.Services.AliyunOssSdk.Util
{
    /// <summary>The text an enum member stands for on the wire (e.g. "public-read").</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class StringValueAttribute(string value) : Attribute
    {
        public string Value { get; } = value;
    }
}
