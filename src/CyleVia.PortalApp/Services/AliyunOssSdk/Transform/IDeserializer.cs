/*
 * Declares a one-method conversion from TInput to TOutput; the in/out variance lets an
 * implementation stand in for less specific generic arguments.
 */
using Newtonsoft.Json;
using CyleVia.PortalApp.Services.AliyunOssSdk.Common;
using CyleVia.PortalApp.Services.AliyunOssSdk.Model;

namespace CyleVia.PortalApp.Services.AliyunOssSdk.Transform
{
    internal interface IDeserializer<in TInput, out TOutput>
    {
        TOutput Deserialize(TInput xmlStream);
    }
}
