/*
 * File header modes None, Ignore and Use, numbered 0 to 2 by order.
 */
namespace CyleVia.PortalApp.Services.AliyunOssSdk
{
	public enum FileHeaderInfo
	{
		None,
		Ignore,
		Use
	}
}
