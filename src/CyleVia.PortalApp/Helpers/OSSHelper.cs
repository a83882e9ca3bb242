/*
 * Wraps an Aliyun OSS client built from temporary STS credentials returned by the inspection
 * service, and offers upload, download, signed-URL, watermark and delete operations on it. Each
 * method that uses the client first awaits GetClient, which reuses the cached client until five
 * minutes before the credentials expire and then fetches new ones. A refresh replaces the key,
 * secret, token, endpoint, bucket, area and client together. Multipart uploads go
 * InitiateMultipartUpload, then UploadParts once per part with one shared ETag list, then
 * CompleteParts or AbortParts with the same upload id. Times are computed on a UTC+8 clock
 * throughout.
 */
using CyleVia.Portal.Common;
using CyleVia.PortalApp.Services.AliyunOssSdk;
using CyleVia.PortalApp.Services.AliyunOssSdk.Common;
using CyleVia.PortalApp.Services.Inspections;


namespace CyleVia.PortalApp.Helpers;

public class OSSHelper
{
    //从STS服务生成

    public string? filesBucket;
    private string? accessKeyId;
    private string? accessKeySecret;
    private string? securityToken;
    private string? endpoint;

    /// <summary>
    /// Time on the UTC+8 clock at which GetClient next refreshes. It is null until credentials are
    /// first obtained, and a failed refresh leaves it unchanged.
    /// </summary>
    public DateTime? expirationTime;

    private readonly Services.Inspections.IInspectionService _inspService;

    private readonly Services.Sys.ISysService _sysService;

    private readonly AutoResetEvent _event = new AutoResetEvent(false);

    public OSSHelper(Services.Inspections.IInspectionService inspService, Services.Sys.ISysService sysService)
    {
        _inspService = inspService;
        _sysService = sysService; 
    }

    /// <summary>
    /// Constructs the helper and awaits one credential fetch. A failed fetch is reported to Sentry
    /// inside GetClient rather than thrown, so the returned instance can still have no client.
    /// </summary>
    public static async Task<OSSHelper> Init(Services.Inspections.IInspectionService _inspService, Services.Sys.ISysService _sysService)
    {
        OSSHelper ossHelper = new OSSHelper(_inspService, _sysService);
        await ossHelper.GetClient(_inspService);

        return ossHelper;
    }

    private OssClient? client;


    private async Task GetClient(IInspectionService _inspService)
    {
        try
        {
            // Refreshes when no credentials exist yet or when the stored deadline has passed on
            // the UTC+8 clock.
            if (!expirationTime.HasValue || expirationTime < DateTime.UtcNow.AddHours(8))
            {
                //获取临时凭证
                var stsResult = await _inspService.GetOssAccess();
                if (stsResult != null && stsResult.Ok && stsResult.Data != null)
                {
                    var ossStsCredentals = stsResult.Data;
                   
                    accessKeyId = ossStsCredentals.AccessKeyId;
                    accessKeySecret = ossStsCredentals.AccessKeySecret;
                    securityToken = ossStsCredentals.SecurityToken;

                    endpoint = ossStsCredentals.Endpoint;

                    filesBucket = ossStsCredentals.FilesBucket;
                    // The deadline falls 300 seconds before the STS lifetime ends. Example:
                    // Expiration 3600 gives a deadline 3300 seconds (55 minutes) from now, so a
                    // call at minute 56 fetches new credentials.
                    expirationTime = DateTime.UtcNow.AddHours(8).AddSeconds(ossStsCredentals.Expiration - 300d);
                    Area = ossStsCredentals.Area;
                    // The client is rebuilt only here, after every credential field has been
                    // updated, so the client and the stored fields come from the same response.
                    client = new OssClient(endpoint, accessKeyId, accessKeySecret, securityToken);
                }
                else if (stsResult != null)
                {
                    // An unsuccessful result is reported with its message and code. A null result
                    // is not reported, and nothing is retried until the next call.
                    TextHelper.SendSentryException(null, $"{stsResult.Msg}{stsResult.Code}");
                }
            }
        }
        catch (Exception e)
        {
            TextHelper.SendSentryException(e);
        }
    }

    public string filePath;
    public string Area;


    /// <summary>
    /// Uploads a local file through the SDK's resumable upload, keeping progress in checkpointDir.
    /// Failures are only written to the console, so the caller cannot tell success from failure.
    /// </summary>
    public async Task ResumableUploadObject(string bucketName, string key, string fileToUpload,
        string checkpointDir)
    {
        try
        {
            await GetClient(_inspService);

            client.ResumableUploadObject(bucketName, key, fileToUpload, null, checkpointDir);
            Console.WriteLine("Resumable upload object:{0} succeeded", key);
        }
        catch (Exception ex)
        {
            Console.WriteLine("Resumable upload object failed, {0}", ex.Message);
        }
    }

    /// <summary>
    /// Returns the new upload id with true, or the exception message with false; the first item is
    /// an id only when the flag is true.
    /// </summary>
    public async Task<(string, bool)> InitiateMultipartUpload(string bucketName, string key)
    {
        try
        { 
            await GetClient(_inspService); 
            var request = new InitiateMultipartUploadRequest(bucketName, key);
            var result = client.InitiateMultipartUpload(request);
            return (result.UploadId, true);
        }
        catch (Exception e)
        {
            TextHelper.SendSentryException(e);
            return (e.Message, false);
        }
    }

    /// <summary>
    /// Each call uploads one whole file as the part numbered partNumber. It appends that part's ETag to
    /// partETags and returns the same list, so pass one list through every part of an upload.
    /// Exceptions propagate to the caller.
    /// </summary>
    public async Task<List<PartETag>> UploadParts(string bucketName, string key, string fileToUpload,
        string uploadId, int partNumber, List<PartETag> partETags)
    {
        await GetClient(_inspService);

        using (var fs = File.Open(fileToUpload, FileMode.Open))
        {
            var request = new UploadPartRequest(bucketName, key, uploadId)
            {
                InputStream = fs,
                PartSize = fs.Length,
                PartNumber = partNumber
            };

            var uploadPartResult = client.UploadPart(request);
            partETags.Add(uploadPartResult.PartETag);
        }

        return partETags;
    }

    /// <summary>
    /// Stream overload: reading stream.Length requires a stream that supports it, and this method
    /// does not dispose the stream.
    /// </summary>
    public async Task<List<PartETag>> UploadParts(string bucketName, string key, Stream stream,
        string uploadId, int partNumber, List<PartETag> partETags)
    {
        await GetClient(_inspService);


        var request = new UploadPartRequest(bucketName, key, uploadId)
        {
            InputStream = stream,
            PartSize = stream.Length,
            PartNumber = partNumber
        };

        var uploadPartResult = client.UploadPart(request);
        partETags.Add(uploadPartResult.PartETag);


        return partETags;
    }

    /// <summary>
    /// Copies the collected ETags into the completion request in list order. Returns "1" on HTTP
    /// 200, a fixed failure message for any other status, and the exception text after reporting it
    /// to Sentry.
    /// </summary>
    public async Task<string> CompleteParts(string bucketName, string key, string uploadId,
        List<PartETag> partETags)
    {
        try
        {
            await GetClient(_inspService);


            var completeMultipartUploadRequest =
                new CompleteMultipartUploadRequest(bucketName, key, uploadId);
            foreach (var partETag in partETags)
            {
                completeMultipartUploadRequest.PartETags.Add(partETag);
            }

            var completeMultipartUploadResult =
                client.CompleteMultipartUpload(completeMultipartUploadRequest);
            if (completeMultipartUploadResult.HttpStatusCode == System.Net.HttpStatusCode.OK)
            {
                return "1";
            }

            return "上传失败";
        }
        catch (Exception ex)
        {
            TextHelper.SendSentryException(ex);
            return "complete multi part failed," + ex.ToString();
        }
    }

    /// <summary>
    /// Cancels the upload id so its uploaded parts are discarded. Every error is swallowed, so a
    /// failed abort is silent.
    /// </summary>
    public async Task AbortParts(string bucketName, string key, string uploadId)
    {
        try
        {
            await GetClient(_inspService);


            var request = new AbortMultipartUploadRequest(bucketName, key, uploadId);
            client.AbortMultipartUpload(request);
        }
        catch
        {
            //Ignore
        }
    }

    /// <summary>
    /// Signs a GET URL that is valid until one hour from now on the UTC+8 clock.
    /// </summary>
    public async Task<Uri> ShowFile(string bucketName, string key)
    {
        await GetClient(_inspService);


        var req = new GeneratePresignedUriRequest(bucketName, key, SignHttpMethod.Get)
        {
            Expiration = DateTime.UtcNow.AddHours(8).AddHours(1)
        };

        var oUri = client.GeneratePresignedUri(req);

        return oUri;
    }

    /// <summary>
    /// Downloads an object to a local file, creating or overwriting it, and returns false on any
    /// exception.
    /// </summary>
    public async Task<bool> GetObject(string bucketName, string key, string fileToDownload)
    {
        try
        {
            await GetClient(_inspService);

            var ossObject = client.GetObject(bucketName, key);

            await using var requestStream = ossObject.Content;

            await using (var fs = File.Open(fileToDownload, FileMode.Create))
            {
                int length = 4096;
                byte[] buf = new byte[length];
                // Copies the data in reads of up to 4096 bytes until Read returns 0; the last pass
                // writes zero bytes.
                do
                {
                    length = requestStream.Read(buf, 0, length);
                    fs.Write(buf, 0, length);
                } while (length != 0);
            }

            return true;
        }
        catch (OssException)
        {
            return false;
        }
        catch (Exception)
        {
            return false;
        }
    }

    /// <summary>
    /// Buffers the whole object in memory. Errors are swallowed, so the result may be empty or
    /// partial, and the stream's Position is left at the end of the data.
    /// </summary>
    public async Task<MemoryStream> GetObject(string bucketName, string key)
    {
        var ms = new MemoryStream();
        try
        {
            await GetClient(_inspService);


            var ossObject = client.GetObject(bucketName, key);

            await using var requestStream = ossObject.Content;

            if (requestStream != null)
            {
                int length = 2048;
                
                byte[] buf = new byte[length];

                int bytesRead = requestStream.Read(buf, 0, length);

                while (bytesRead > 0)
                {
                    ms.Write(buf, 0, bytesRead);
                    bytesRead = requestStream.Read(buf, 0, length);
                }
            }
        }
        catch (OssException)
        {
        }
        catch (Exception)
        {
        }

        return ms;
    }

    /// <summary>
    /// Returns a signed GET URL valid for the given number of hours, or an empty string when the
    /// object does not exist. A non-blank title makes the response download as an attachment with
    /// that name, and process is passed through on the request.
    /// </summary>
    public async Task<string> GetUrl(string bucketName, string key, int hour = 24, string title = "",
        string? process = null)
    {
        //，response-content-disposition,attachment; filename=中文名称

        await GetClient(_inspService);

        if (client.DoesObjectExist(bucketName, key))
        {
            var rh = new ResponseHeaderOverrides();
            if (!string.IsNullOrWhiteSpace(title))
            {
                // The title is URL-encoded from its UTF-8 bytes so non-ASCII names fit in the
                // header.
                rh.ContentDisposition =
                    "attachment; filename=" + System.Web.HttpUtility.UrlEncode(
                        System.Text.Encoding.UTF8.GetBytes(title));
            }

            var req = new GeneratePresignedUriRequest(bucketName, key, SignHttpMethod.Get)
            {
                Expiration = DateTime.UtcNow.AddHours(8).AddHours(hour),
                ResponseHeaders = rh,
                Process = process
            };

            var oUri = client.GeneratePresignedUri(req);


            return oUri.OriginalString;
        }


        return "";
    }

    /// <summary>
    /// Fetches the object with the process style image/watermark followed by type, and returns its
    /// content stream, which the caller must dispose. Only OssException yields null; other
    /// exceptions propagate.
    /// </summary>
    public async Task<Stream?> WatermarkImage(string bucketName, string key, string type)
    {
        try
        {
            await GetClient(_inspService);

            var style =
                $"image/watermark," + type;

            var ossObject = client.GetObject(new GetObjectRequest(bucketName, key, style));


            return ossObject.Content;
        }
        catch (OssException)
        {
            return null;
        }
    }

    /// <summary>
    /// Base64-encodes the UTF-8 bytes, then swaps + and / for - and _; the = padding is kept.
    /// </summary>
    public string StringToBase64(string str)
    {
        var textb = System.Text.Encoding.UTF8.GetBytes(str);
        var baseString = Convert.ToBase64String(textb);
        return baseString.Replace("+", "-").Replace("/", "_");
    }

    /// <summary>
    /// Deletes the object if it exists. Returns an empty string on success or when the object is
    /// absent, otherwise the exception message.
    /// </summary>
    public async Task<string> DeleteFile(string bucketName, string key)
    {
        await GetClient(_inspService);
        try
        {
            if (client.DoesObjectExist(bucketName, key))
            {
                client.DeleteObject(bucketName, key);
            }

            return "";
        }
        catch (Exception e)
        {
            TextHelper.SendSentryException(e);
            return e.Message;
        }
    }
}
