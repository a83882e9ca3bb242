/*
 * Carries the segment, XML helper and Sedex/Audit flags, which the InspectionSegmentService
 * constructor copies into its own properties.
 */
using CyleVia.PortalApp.Core.Models.Entities;


namespace CyleVia.PortalApp.Core.Services
{
    /// <summary>
    /// 用于初始用服务的模型
    /// </summary>
    public class InspectionSegmentServiceConfig
    {
        public IInspectionSegment InspectionSegment { set; get; }
        public CyleVia.Portal.Common.XmlHelper XmlHelper { set; get; }
        public bool IsSedex { set; get; }
        public bool IsAudit { set; get; }
    }
}
