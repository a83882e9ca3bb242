// Stand-in for the Aliyun OSS SDK's OssClient: the members the app's OSSHelper calls, doing real
// HTTP against the endpoint with OSS V1 signatures and the STS security token.
// Addressing: http://endpoint/{bucket}/{key} (path style) when the endpoint host is an IP address
// or loopback, else http://{bucket}.endpoint/{key}; an endpoint without scheme gets "http://".
using System.Net;
using System.Text;
using System.Xml.Linq;
using CyleVia.PortalApp.Services.AliyunOssSdk.Common;
using CyleVia.PortalApp.Services.AliyunOssSdk.Common.Communication;
using CyleVia.PortalApp.Services.AliyunOssSdk.Common.Utils;
using CyleVia.PortalApp.Services.AliyunOssSdk.Model;

namespace CyleVia.PortalApp.Services.AliyunOssSdk
{
    public class OssClient
    {
        const int ResumablePartSize = 1024 * 1024;
        static readonly HttpClient Http = new() { Timeout = TimeSpan.FromMinutes(5) };
        readonly Uri endpoint;
        readonly string accessKeyId, accessKeySecret, securityToken;

        public OssClient(string endpoint, string accessKeyId, string accessKeySecret, string securityToken)
        {
            if (string.IsNullOrWhiteSpace(endpoint)) throw new ArgumentException("The endpoint is empty.", nameof(endpoint));
            this.endpoint = new Uri(endpoint.Contains("://") ? endpoint : "http://" + endpoint);
            (this.accessKeyId, this.accessKeySecret, this.securityToken) = (accessKeyId, accessKeySecret, securityToken);
        }

        bool PathStyle => endpoint.HostNameType is UriHostNameType.IPv4 or UriHostNameType.IPv6 || endpoint.IsLoopback;

        Uri ObjectUri(string bucket, string key, IEnumerable<KeyValuePair<string, string>> query)
        {
            var path = string.Join("/", key.Split('/').Select(Uri.EscapeDataString));
            var basePath = endpoint.AbsolutePath.TrimEnd('/');
            var url = PathStyle ? $"{endpoint.Scheme}://{endpoint.Authority}{basePath}/{bucket}/{path}"
                : $"{endpoint.Scheme}://{bucket}.{endpoint.Authority}{basePath}/{path}";
            var qs = string.Join("&", query.Select(p => p.Value == null ? Uri.EscapeDataString(p.Key) : $"{Uri.EscapeDataString(p.Key)}={Uri.EscapeDataString(p.Value)}"));
            return new Uri(qs == "" ? url : url + "?" + qs);
        }

        /// <summary>Signs and sends one request; a non-2xx answer throws OssException.</summary>
        ServiceResponse Send(HttpMethod method, string bucket, string key, Dictionary<string, string> parameters, byte[] body = null, string contentType = null)
        {
            using var req = new HttpRequestMessage(method, ObjectUri(bucket, key, parameters));
            var date = DateTime.UtcNow.ToString("r");
            var ossHeaders = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(securityToken)) ossHeaders["x-oss-security-token"] = securityToken;
            foreach (var h in ossHeaders) req.Headers.TryAddWithoutValidation(h.Key, h.Value);
            req.Headers.TryAddWithoutValidation("Date", date);
            if (body != null)
            {
                req.Content = new ByteArrayContent(body);
                req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
            }
            var signature = OssUtils.ComputeSignature(accessKeySecret, method.Method, "", body != null ? contentType : "", date, ossHeaders,
                OssUtils.CanonicalResource(bucket, key, parameters));
            req.Headers.TryAddWithoutValidation("Authorization", $"OSS {accessKeyId}:{signature}");
            var response = new ServiceResponse(Http.Send(req));
            if (response.IsSuccessful()) return response;
            var error = ErrorResult.Parse(response.Content);
            throw new OssException(error.Code ?? (response.StatusCode == HttpStatusCode.NotFound ? "NoSuchKey" : response.StatusCode.ToString()),
                error.Message ?? $"The service answered {(int)response.StatusCode}.", error.RequestId ?? response.Header("x-oss-request-id"), error.HostId, response.StatusCode);
        }

        static XElement Xml(ServiceResponse r) => XElement.Load(r.Content);
        static string Unquote(string etag) => etag?.Trim('"');

        public InitiateMultipartUploadResult InitiateMultipartUpload(InitiateMultipartUploadRequest request)
        {
            using var r = Send(HttpMethod.Post, request.BucketName, request.Key, new() { ["uploads"] = null });
            var x = Xml(r);
            return new() { BucketName = (string)x.Element("Bucket"), Key = (string)x.Element("Key"), UploadId = (string)x.Element("UploadId"), HttpStatusCode = r.StatusCode, RequestId = r.Header("x-oss-request-id") };
        }

        public UploadPartResult UploadPart(UploadPartRequest request)
        {
            if (request.PartNumber is not { } n) throw new ArgumentException("PartNumber is required.", nameof(request));
            var data = new MemoryStream();
            if (request.PartSize is { } size)
            {
                var buffer = new byte[81920];
                for (long left = size; left > 0;)
                {
                    int read = request.InputStream.Read(buffer, 0, (int)Math.Min(buffer.Length, left));
                    if (read == 0) break;
                    data.Write(buffer, 0, read);
                    left -= read;
                }
            }
            else request.InputStream.CopyTo(data);
            using var r = Send(HttpMethod.Put, request.BucketName, request.Key, new() { ["partNumber"] = n.ToString(), ["uploadId"] = request.UploadId },
                data.ToArray(), "application/octet-stream");
            return new() { PartNumber = n, ETag = Unquote(r.Header("ETag")), Crc64 = r.Header("x-oss-hash-crc64ecma"), Length = data.Length, HttpStatusCode = r.StatusCode };
        }

        public CompleteMultipartUploadResult CompleteMultipartUpload(CompleteMultipartUploadRequest request)
        {
            var xml = new XElement("CompleteMultipartUpload", request.PartETags.OrderBy(p => p.PartNumber)
                .Select(p => new XElement("Part", new XElement("PartNumber", p.PartNumber), new XElement("ETag", $"\"{Unquote(p.ETag)}\""))));
            using var r = Send(HttpMethod.Post, request.BucketName, request.Key, new() { ["uploadId"] = request.UploadId },
                Encoding.UTF8.GetBytes(xml.ToString(SaveOptions.DisableFormatting)), "application/xml");
            var x = Xml(r);
            return new()
            {
                BucketName = (string)x.Element("Bucket"), Key = (string)x.Element("Key"), Location = (string)x.Element("Location"),
                ETag = Unquote((string)x.Element("ETag")), HttpStatusCode = r.StatusCode, RequestId = r.Header("x-oss-request-id"),
            };
        }

        public void AbortMultipartUpload(AbortMultipartUploadRequest request) =>
            Send(HttpMethod.Delete, request.BucketName, request.Key, new() { ["uploadId"] = request.UploadId }).Dispose();

        /// <summary>Uploads a file in parts of 1 MiB; the checkpoint folder is not used (no resume across runs).</summary>
        public CompleteMultipartUploadResult ResumableUploadObject(string bucketName, string key, string fileToUpload, ObjectMetadata metadata, string checkpointDir)
        {
            // The metadata argument is ignored in this stub, so the object gets no content type or
            // user metadata from it; the SDK's OssClient applies that metadata to the uploaded
            // object.
            var uploadId = InitiateMultipartUpload(new(bucketName, key)).UploadId;
            var complete = new CompleteMultipartUploadRequest(bucketName, key, uploadId);
            using var fs = File.OpenRead(fileToUpload);
            for (int n = 1; n == 1 || fs.Position < fs.Length; n++)
                complete.PartETags.Add(UploadPart(new(bucketName, key, uploadId) { InputStream = fs, PartSize = ResumablePartSize, PartNumber = n }).PartETag);
            return CompleteMultipartUpload(complete);
        }

        public bool DoesObjectExist(string bucketName, string key)
        {
            try { Send(HttpMethod.Head, bucketName, key, []).Dispose(); return true; }
            catch (OssException e) when (e.StatusCode == HttpStatusCode.NotFound) { return false; }
        }

        public void DeleteObject(string bucketName, string key) => Send(HttpMethod.Delete, bucketName, key, []).Dispose();

        public OssObject GetObject(string bucketName, string key) => GetObject(new GetObjectRequest(bucketName, key, null));

        public OssObject GetObject(GetObjectRequest request)
        {
            var parameters = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(request.Process)) parameters["x-oss-process"] = request.Process;
            var r = Send(HttpMethod.Get, request.BucketName, request.Key, parameters);
            return new()
            {
                BucketName = request.BucketName, Key = request.Key, Content = r.Content, HttpStatusCode = r.StatusCode,
                Metadata = new()
                {
                    ContentLength = r.Content.Length, ContentType = r.Header("Content-Type"), ETag = Unquote(r.Header("ETag")),
                    LastModified = DateTime.TryParse(r.Header("Last-Modified"), out var lm) ? lm.ToUniversalTime() : default,
                },
            };
        }

        /// <summary>A URL that works without credentials until request.Expiration.</summary>
        public Uri GeneratePresignedUri(GeneratePresignedUriRequest request)
        {
            var expires = new DateTimeOffset(DateTime.SpecifyKind(request.Expiration.Kind == DateTimeKind.Local ? request.Expiration.ToUniversalTime() : request.Expiration, DateTimeKind.Utc))
                .ToUnixTimeSeconds().ToString();
            var parameters = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(securityToken)) parameters["security-token"] = securityToken;
            if (!string.IsNullOrEmpty(request.ResponseHeaders?.ContentDisposition)) parameters["response-content-disposition"] = request.ResponseHeaders.ContentDisposition;
            if (!string.IsNullOrEmpty(request.Process)) parameters["x-oss-process"] = request.Process;
            var verb = request.Method == SignHttpMethod.Put ? "PUT" : "GET";
            var signature = OssUtils.ComputeSignature(accessKeySecret, verb, "", "", expires, [], OssUtils.CanonicalResource(request.BucketName, request.Key, parameters));
            parameters["Expires"] = expires;
            parameters["OSSAccessKeyId"] = accessKeyId;
            parameters["Signature"] = signature;
            return ObjectUri(request.BucketName, request.Key, parameters);
        }
    }
}
