/*
 * Predefined access levels, each tagged with the same lowercase string for StringValue lookups and
 * for XML serialization, so both yield text such as public-read.
 */
using CyleVia.PortalApp.Services.AliyunOssSdk.Util;
using System.Xml.Serialization;

namespace CyleVia.PortalApp.Services.AliyunOssSdk
{
	public enum CannedAccessControlList
	{
		[StringValue("private"), XmlEnum("private")]
		Private,
		[StringValue("public-read"), XmlEnum("public-read")]
		PublicRead,
		[StringValue("public-read-write"), XmlEnum("public-read-write")]
		PublicReadWrite,
		[StringValue("default"), XmlEnum("default")]
		Default
	}
}
