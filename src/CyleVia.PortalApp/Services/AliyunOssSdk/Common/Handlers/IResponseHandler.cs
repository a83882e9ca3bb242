/*
 * Declares one callback that receives a ServiceResponse; because it returns void, a handler can
 * act only through side effects or thrown exceptions.
 */
using System.Xml.Serialization;
using CyleVia.PortalApp.Services.AliyunOssSdk.Common.Communication;
using CyleVia.PortalApp.Services.AliyunOssSdk.Common.Utils;
using CyleVia.PortalApp.Services.AliyunOssSdk.Model;
using CyleVia.PortalApp.Services.AliyunOssSdk.Transform;

namespace CyleVia.PortalApp.Services.AliyunOssSdk.Common.Handlers
{
    internal interface IResponseHandler
    {
        void Handle(ServiceResponse response);
    }
}
