// Stand-in for the Aliyun OSS SDK's request and result types used by the app's OSSHelper:
// multipart upload, abort, presigned URI, get object, and the part ETag the app round-trips.
using System.Net;

namespace CyleVia.PortalApp.Services.AliyunOssSdk
{
    public enum SignHttpMethod { Get, Put }

    /// <summary>The number, ETag, CRC-64 and size of one uploaded part.</summary>
    public class PartETag(int partNumber, string eTag, string crc64, long length)
    {
        public int PartNumber { get; set; } = partNumber;
        public string ETag { get; set; } = eTag;
        public string Crc64 { get; set; } = crc64;
        public long Length { get; set; } = length;
    }

    public class GenericResult
    {
        public HttpStatusCode HttpStatusCode { get; internal set; }
        public string RequestId { get; internal set; }
    }

    public class InitiateMultipartUploadRequest(string bucketName, string key)
    {
        public string BucketName { get; } = bucketName;
        public string Key { get; } = key;
    }

    public class InitiateMultipartUploadResult : GenericResult
    {
        public string BucketName { get; internal set; }
        public string Key { get; internal set; }
        public string UploadId { get; internal set; }
    }

    public class UploadPartRequest(string bucketName, string key, string uploadId)
    {
        public string BucketName { get; } = bucketName;
        public string Key { get; } = key;
        public string UploadId { get; } = uploadId;
        /// <summary>Read from its current position, PartSize bytes (or to its end when PartSize is null).</summary>
        public Stream InputStream { get; set; }
        public long? PartSize { get; set; }
        public int? PartNumber { get; set; }
    }

    public class UploadPartResult : GenericResult
    {
        public int PartNumber { get; internal set; }
        public string ETag { get; internal set; }
        public string Crc64 { get; internal set; }
        public long Length { get; internal set; }
        public PartETag PartETag => new(PartNumber, ETag, Crc64, Length);
    }

    public class CompleteMultipartUploadRequest(string bucketName, string key, string uploadId)
    {
        public string BucketName { get; } = bucketName;
        public string Key { get; } = key;
        public string UploadId { get; } = uploadId;
        public IList<PartETag> PartETags { get; } = new List<PartETag>();
    }

    public class CompleteMultipartUploadResult : GenericResult
    {
        public string BucketName { get; internal set; }
        public string Key { get; internal set; }
        public string Location { get; internal set; }
        public string ETag { get; internal set; }
    }

    public class AbortMultipartUploadRequest(string bucketName, string key, string uploadId)
    {
        public string BucketName { get; } = bucketName;
        public string Key { get; } = key;
        public string UploadId { get; } = uploadId;
    }

    /// <summary>Response header values the service writes into a presigned GET's answer.</summary>
    public class ResponseHeaderOverrides
    {
        public string ContentDisposition { get; set; }
    }

    public class GeneratePresignedUriRequest(string bucketName, string key, SignHttpMethod method)
    {
        public string BucketName { get; } = bucketName;
        public string Key { get; } = key;
        public SignHttpMethod Method { get; } = method;
        /// <summary>When the link stops working (default: 15 minutes from now).</summary>
        public DateTime Expiration { get; set; } = DateTime.UtcNow.AddMinutes(15);
        public ResponseHeaderOverrides ResponseHeaders { get; set; } = new();
        /// <summary>Image processing style (x-oss-process), e.g. "image/watermark,...".</summary>
        public string Process { get; set; }
    }

    public class GetObjectRequest(string bucketName, string key, string process)
    {
        public string BucketName { get; } = bucketName;
        public string Key { get; } = key;
        public string Process { get; set; } = process;
    }

    public class ObjectMetadata
    {
        public long ContentLength { get; set; }
        public string ContentType { get; set; }
        public string ETag { get; set; }
        public DateTime LastModified { get; set; }
    }

    /// <summary>A downloaded object; Content holds its bytes.</summary>
    public class OssObject : GenericResult, IDisposable
    {
        public string BucketName { get; internal set; }
        public string Key { get; internal set; }
        public Stream Content { get; internal set; }
        public ObjectMetadata Metadata { get; internal set; }
        public void Dispose() => Content?.Dispose();
    }
}
