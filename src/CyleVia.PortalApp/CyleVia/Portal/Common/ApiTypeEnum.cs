/*
 * Numeric ids exchanged with the portal, grouped in nested enums by kind, plus two top-level
 * enums. The numbers themselves are the data, so changing a member value changes the id that is
 * sent or matched. Some ids appear under two names, because ServiceTypeEnum reuses six inspection
 * ids.
 */
namespace CyleVia.Portal.Common
{
    /// <summary>
    /// Ids shared with the portal. Service-type ids are those of Helpers.EnumServiceType.
    /// </summary>
    public static class ApiTypeEnum
    {
        public enum Audits
        {
            Social_Compliance_Audit = 157,
            Credit_Audit = 1401,
            FactoryAudit = 1243,
            SedexSMetaAudit = 1247,
            Simple_Factory_Audit = 1431,
        }

        /// <summary>
        /// Inspection service-type ids. For example, 1236 is PreShipmentInspection here and also
        /// ServiceTypeEnum.AQFInspection.
        /// </summary>
        public enum Inspections
        {
            FirstArticleInspection = 156,
            ETI = 158,
            SamplePicking = 167,
            SampleChecking = 168,
            InitialProductionInspection = 1235,
            PreShipmentInspection = 1236,
            Pre_ProductionSampleInspection = 1237,
            Others = 1239,
            Training = 1240,
            ContainerLoadingSupervision = 1241,
            In_LineInspection = 1242,
            TechnicalQualityAudit = 1244,
            DuringProductionInspection = 1245,
            ComplianceOfficerCertificate = 1246,
            ProductionMonitoringInspection = 1423,
            Full_Inspection = 1425,
            CompanyAuthenticationAudit = 1434,
            BriefInspection = 4190,
        }

        /// <summary>
        /// Dictionary ids of the fixed inspection levels; any other level id is a per-item level.
        /// </summary>
        public enum AQLLevelEnum
        {
            /// <summary>
            /// Level_I to Level_III and S1 to S4 run from 42 to 48 in order, while the General
            /// levels sit apart at 1481 to 1483.
            /// </summary>
            Level_I = 42,
            Level_II = 43,
            Level_III = 44,
            S1 = 45,
            S2 = 46,
            S3 = 47,
            S4 = 48,
            General_I = 1481,
            General_II = 1482,
            General_III = 1483,
        }

        /// <summary>
        /// The critical, major and minor tolerances each define one dictionary id: Not_Allowed is
        /// 51, 2.5 is 87 and 4.0 is 100.
        /// </summary>
        public enum AQLCriticalEnum
        {
            Not_Allowed = 51,
        }

        public enum AQLMajorEnum
        {
            Value_2_5 = 87,
        }

        public enum AQLMinorEnum
        {
            Value_4_0 = 100,
        }

        public enum RejectReasonType
        {
            /// <summary>
            /// The two unconfirmed-price reasons: 1 by area and 2 by category.
            /// </summary>
            PriceUnconfirmedByArea = 1,
            PriceUnconfirmedByCategory = 2,
        }

        public enum ReportSampleFormTypes
        {
            Inspection = 2,
        }

        /// <summary>
        /// Running statuses in workflow order, the values of Helpers.EnumInspRunningStatus.
        /// </summary>
        public enum RunningStatus
        {
            /// <summary>
            /// Values rise along the workflow (10000, then 10400 to 10405, then 10499), so a larger
            /// number is a later status.
            /// </summary>
            ClientPricing = 10000,
            InspectionArrange = 10400,
            InspectionRelease = 10401,
            ScheduleConfirmed = 10402,
            BaseData = 10403,
            InspectionReportEdit = 10404,
            InspectionReportConfirm = 10405,
            InspectionCompleted = 10499,
        }
    }

    /// <summary>
    /// Only OldData, with value 1, is defined.
    /// </summary>
    public enum SeneorDataMarkEnum
    {
        OldData = 1,
    }

    /// <summary>
    /// Inspection service types whose report takes a client decision.
    /// </summary>
    public enum ServiceTypeEnum
    {
        /// <summary>
        /// Each value matches an Inspections member: 1236 PreShipmentInspection, 1245
        /// DuringProductionInspection, 1241 ContainerLoadingSupervision, 1425 Full_Inspection, 4190
        /// BriefInspection and 1423 ProductionMonitoringInspection.
        /// </summary>
        AQFInspection = 1236,
        Production = 1245,
        LoadingSupervision = 1241,
        AsItIsInspection = 1425,
        Loading = 4190,
        AirwayBillSealing = 1423,
    }
}
