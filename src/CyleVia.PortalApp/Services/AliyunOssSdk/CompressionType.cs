/*
 * Compression choice for data: either None or GZIP.
 */
namespace CyleVia.PortalApp.Services.AliyunOssSdk
{
	public enum CompressionType
	{
		None,
		GZIP
	}
}
