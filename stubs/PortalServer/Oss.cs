// Stand-in for the Aliyun OSS object store: one bucket ("portal-files") served path style at
// http://host/portal-files/{key}, with multipart upload (initiate, upload part, complete, abort),
// get, head, delete and presigned get. Every request must carry an OSS V1 signature made with an
// STS key pair that /api/v1/oss/access-token issued, plus its security token.
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.AspNetCore.StaticFiles;

namespace PortalServer;

public static class Oss
{
    static readonly HashSet<string> SubResources = ["acl", "uploads", "uploadId", "partNumber", "security-token", "x-oss-process", "response-content-type",
        "response-content-language", "response-expires", "response-cache-control", "response-content-disposition", "response-content-encoding"];
    static readonly FileExtensionContentTypeProvider Types = new();

    static IResult Xml(XElement e, int status = 200) =>
        Results.Content("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n" + e.ToString(SaveOptions.DisableFormatting), "application/xml", Encoding.UTF8, status);
    static IResult Error(int status, string code, string msg, string key) => Xml(new XElement("Error", new XElement("Code", code), new XElement("Message", msg),
        new XElement("RequestId", Store.Token(12)), new XElement("HostId", Store.Bucket), new XElement("Key", key)), status);
    static string ETag(byte[] md5) => "\"" + Convert.ToHexString(md5) + "\"";

    public static void Map(WebApplication app, Store s)
    {
        app.MapMethods($"/{Store.Bucket}/{{**key}}", ["GET", "HEAD", "PUT", "POST", "DELETE"], async (HttpContext c, string key) =>
        {
            var q = c.Request.Query; var m = c.Request.Method;
            if (Verify(s, c, key) is { } err) return m == "HEAD" ? Results.StatusCode(403) : Error(403, err[..err.IndexOf(':')], err[(err.IndexOf(':') + 2)..], key);
            var body = new MemoryStream();
            await c.Request.Body.CopyToAsync(body);
            if (m == "POST" && q.ContainsKey("uploads"))
            {
                var id = Store.Token();
                s.Uploads[id] = (key, new());
                return Xml(new XElement("InitiateMultipartUploadResult", new XElement("Bucket", Store.Bucket), new XElement("Key", key), new XElement("UploadId", id)));
            }
            if (q["uploadId"].ToString() is { Length: > 0 } uid)
            {
                if (!s.Uploads.TryGetValue(uid, out var up) || up.Key != key) return Error(404, "NoSuchUpload", "The specified upload does not exist.", key);
                if (m == "DELETE") { s.Uploads.Remove(uid); return Results.NoContent(); }
                if (m == "PUT")
                {
                    // Part sizes are never checked here, whereas real OSS rejects completion with
                    // EntityTooSmall when any part but the last is under 100 KB.
                    if (!int.TryParse(q["partNumber"], out var n) || n is < 1 or > 10000) return Error(400, "InvalidArgument", "Part number must be an integer between 1 and 10000.", key);
                    var data = body.ToArray();
                    up.Parts[n] = (data, ETag(MD5.HashData(data)));
                    c.Response.Headers.ETag = up.Parts[n].ETag;
                    return Results.Ok();
                }
                if (m == "POST")
                {
                    List<(int N, string E)> parts;
                    try
                    {
                        parts = XElement.Parse(Encoding.UTF8.GetString(body.ToArray())).Elements("Part")
                            .Select(p => ((int?)p.Element("PartNumber") ?? 0, ((string?)p.Element("ETag") ?? "").Trim('"'))).ToList();
                    }
                    catch (XmlException) { return Error(400, "MalformedXML", "The XML you provided was not well-formed.", key); }
                    if (parts.Count == 0) return Error(400, "MalformedXML", "The XML you provided was not well-formed.", key);
                    if (parts.Zip(parts.Skip(1)).Any(z => z.Second.N <= z.First.N)) return Error(400, "InvalidPartOrder", "The list of parts was not in ascending order.", key);
                    if (parts.FirstOrDefault(p => !up.Parts.TryGetValue(p.N, out var got) || !got.ETag.Trim('"').Equals(p.E, StringComparison.OrdinalIgnoreCase)) is { N: > 0 } bad)
                        return Error(400, "InvalidPart", $"Part {bad.N} could not be found or its ETag does not match.", key);
                    var etag = $"\"{Convert.ToHexString(MD5.HashData(parts.SelectMany(p => Convert.FromHexString(p.E)).ToArray()))}-{parts.Count}\"";
                    s.Objects[key] = (parts.SelectMany(p => up.Parts[p.N].Data).ToArray(), etag, DateTime.UtcNow);
                    s.Uploads.Remove(uid);
                    return Xml(new XElement("CompleteMultipartUploadResult", new XElement("Location", $"{J.Base(c.Request)}/{Store.Bucket}/{key}"),
                        new XElement("Bucket", Store.Bucket), new XElement("Key", key), new XElement("ETag", etag)));
                }
            }
            // Simple PutObject and PostObject requests get 400 here, while real OSS accepts them,
            // so in this stub objects can only be created through multipart upload.
            if (m is "PUT" or "POST") return Error(400, "InvalidArgument", "Only multipart uploads are supported.", key);
            if (!s.Objects.TryGetValue(key, out var o))
                return m == "HEAD" ? Results.StatusCode(404) : m == "DELETE" ? Results.NoContent() : Error(404, "NoSuchKey", "The specified key does not exist.", key);
            if (m == "DELETE") { s.Objects.Remove(key); return Results.NoContent(); }
            var h = c.Response.Headers;
            h.ETag = o.ETag; h.LastModified = o.Modified.ToString("r");
            if (q["response-content-disposition"].ToString() is { Length: > 0 } cd) h.ContentDisposition = cd;
            var type = q["response-content-type"].ToString() is { Length: > 0 } ct ? ct : Types.TryGetContentType(key, out var t) ? t : "application/octet-stream";
            if (m == "HEAD") { c.Response.ContentType = type; c.Response.ContentLength = o.Data.Length; return Results.Empty; }
            // Range and conditional headers such as If-None-Match are ignored, so every GET
            // returns the whole object with status 200, unlike OSS, which honours them.
            return Results.Bytes(o.Data, type);
        });
    }

    /// <summary>Checks the V1 signature (header or presigned query); null when valid, else "Code: message".</summary>
    static string? Verify(Store s, HttpContext c, string key)
    {
        var r = c.Request; var q = r.Query;
        string ak, sig, date, token;
        if (q.ContainsKey("OSSAccessKeyId"))
        {
            (ak, sig, date, token) = (q["OSSAccessKeyId"].ToString(), q["Signature"].ToString(), q["Expires"].ToString(), q["security-token"].ToString());
            if (!long.TryParse(date, out var exp) || exp < DateTimeOffset.UtcNow.ToUnixTimeSeconds()) return "AccessDenied: Request has expired.";
        }
        else
        {
            var auth = r.Headers.Authorization.ToString();
            int colon = auth.LastIndexOf(':');
            if (!auth.StartsWith("OSS ") || colon < 4) return "AccessDenied: Anonymous access is forbidden for this operation.";
            (ak, sig, date, token) = (auth[4..colon], auth[(colon + 1)..], r.Headers.Date.ToString(), r.Headers["x-oss-security-token"].ToString());
        }
        if (!s.Sts.TryGetValue(ak, out var k)) return "InvalidAccessKeyId: The OSS Access Key Id you provided does not exist in our records.";
        if (k.Token != token) return "InvalidSecurityToken: The security token you provided is invalid.";
        if (k.Exp < DateTime.UtcNow) return "SecurityTokenExpired: The security token you provided has expired.";
        var headers = string.Concat(r.Headers.Where(x => x.Key.StartsWith("x-oss-", StringComparison.OrdinalIgnoreCase))
            .Select(x => (K: x.Key.ToLowerInvariant(), V: x.Value.ToString().Trim())).OrderBy(x => x.K, StringComparer.Ordinal).Select(x => $"{x.K}:{x.V}\n"));
        var sub = q.Where(p => SubResources.Contains(p.Key)).OrderBy(p => p.Key, StringComparer.Ordinal)
            .Select(p => p.Value.ToString() == "" ? p.Key : $"{p.Key}={p.Value}").ToList();
        var resource = $"/{Store.Bucket}/{key}" + (sub.Count > 0 ? "?" + string.Join("&", sub) : "");
        // The Date header is signed but never compared with the clock, so the RequestTimeTooSkewed
        // error that real OSS gives for stale dates never occurs in this stub.
        var text = $"{r.Method}\n{r.Headers["Content-MD5"]}\n{r.ContentType}\n{date}\n{headers}{resource}";
        var want = Convert.ToBase64String(HMACSHA1.HashData(Encoding.UTF8.GetBytes(k.Secret), Encoding.UTF8.GetBytes(text)));
        return want == sig ? null : "SignatureDoesNotMatch: The request signature we calculated does not match the signature you provided.";
    }
}
