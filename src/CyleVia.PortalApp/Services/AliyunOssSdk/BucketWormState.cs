/*
 * Bucket WORM states with explicit values: InProgress is 0, Locked is 1.
 */
namespace CyleVia.PortalApp.Services.AliyunOssSdk
{
	public enum BucketWormState
	{
		InProgress = 0,
		Locked = 1
	}
}
