/*
 * Data redundancy choices, LRS or ZRS, as plain enum values.
 */
namespace CyleVia.PortalApp.Services.AliyunOssSdk
{
	public enum DataRedundancyType {
		LRS,
		ZRS
	}
}
