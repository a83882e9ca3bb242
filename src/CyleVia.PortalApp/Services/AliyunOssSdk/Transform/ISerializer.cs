/*
 * Declares a one-method conversion from TInput to TOutput for serialization, with the same in/out
 * variance as the deserializer.
 */
using CyleVia.PortalApp.Services.AliyunOssSdk.Common;
using CyleVia.PortalApp.Services.AliyunOssSdk.Model;

namespace CyleVia.PortalApp.Services.AliyunOssSdk.Transform
{
    internal interface ISerializer<in TInput, out TOutput>
    {
        TOutput Serialize(TInput input);
    }
}
