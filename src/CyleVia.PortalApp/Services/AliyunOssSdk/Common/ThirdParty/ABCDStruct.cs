/*
 * Groups four public unsigned 32-bit fields in a mutable struct, so each assignment copies all
 * four values.
 */
using CyleVia.PortalApp.Services.AliyunOssSdk.Model;
using CyleVia.PortalApp.Services.AliyunOssSdk.Util;

namespace CyleVia.PortalApp.Services.AliyunOssSdk.Common.ThirdParty
{
    internal struct ABCDStruct
    {
        public uint A;
        public uint B;
        public uint C;
        public uint D;
    }
}
