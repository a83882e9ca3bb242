/*
 * Static formatting and lookup helpers for inspection and audit records in the portal app. They
 * turn conclusion strings into list labels and badge colours, choose which reference and dates to
 * show, and map running-status and service-type ids to display names. They also decide which
 * service types get a client decision or app editing, read values out of XML with XmlHelper, and
 * build default AQL picker values from a user's settings. Every method is static and keeps no
 * state, so calls can come in any order. Only GetDaysBeforeInspecting depends on another method
 * here, GetMaxInspectionDate, and GetRunningStatusNameForList hands off to GetRunningStatusName.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Maui.Graphics;
using CyleVia.Portal.Common;
using CyleVia.PortalApp.Models.Users;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.ViewModels.Users;

namespace CyleVia.PortalApp.Helpers;

/// <summary>
/// Every member is static and no field exists, so nothing is shared between calls and no instance
/// is needed.
/// </summary>
public class InspectionHelper
{
    #region Format

    /// <summary>
    /// Returns an inline CSS attribute that hides a "more" link when the product name is short
    /// enough to show whole; longer names get an empty string so the link stays visible. With a
    /// non-empty type the limit is 85 characters, otherwise 45. For example, a 50-character name
    /// gives "" (link shown) when type is null, but the hide attribute when type is "x". A null
    /// name counts as length 0, so it is hidden.
    /// </summary>
    public static string ShowProductMore(object productName, string type)
    {
        var productNameString = string.Empty;
        // Null becomes "" before ToString, so the Length checks below cannot throw.
        var str = (productName ?? "").ToString();
        if (string.IsNullOrEmpty(str))
        {
            productNameString = string.Empty;
        }

        var strLength = str.Length;
        if (!string.IsNullOrEmpty(type))
        {
            if (str.Length < 85)
                productNameString = "style=\"display:none\"";
        }
        else
        {
            if (str.Length < 45)
                productNameString = "style=\"display:none\"";
        }

        return productNameString;
    }

    /// <summary>
    /// Maps a conclusion to its list label: "Passed (Conditional)" becomes "Passed (C)" and any
    /// other text is upper-cased, so "Pending" becomes "PENDING". The case labels match exactly, so
    /// "passed" falls to the default branch but still comes out as "PASSED". Null returns "".
    /// </summary>
    public static string GetConclusionForListNew(string strConclusion)
    {
        strConclusion = strConclusion ?? "";
        switch (strConclusion)
        {
            case "Passed (Conditional)":
                strConclusion = "Passed (C)";
                break;
            case "Passed":
                strConclusion = strConclusion.ToUpper();
                break;
            case "Failed":
                strConclusion = "FAILED";
                break;
            default:
                // The empty check means a null or empty input comes back as "" untouched.
                if (!string.IsNullOrEmpty(strConclusion))
                {
                    strConclusion = strConclusion.ToUpper();
                }
                break;
        }
        return strConclusion;
    }
    /// <summary>
    /// Badge colour for a conclusion, matched by exact case: both pass variants are green (1, 174,
    /// 84), "Failed" is red, and anything else, including "Pending", null and "", is grey. The
    /// starting white is always overwritten because the switch has a default.
    /// </summary>
    public static Color GetConclusionColorForListNew(string strConclusion)
    {
        Color conclusionColor = new Color(255, 255, 255);
        strConclusion = strConclusion ?? "";

        switch (strConclusion)
        {
            case "Passed (Conditional)":
            case "Passed":
                conclusionColor = new Color(1, 174, 84);
                break;
            case "Failed":
                conclusionColor = new Color(245, 53, 78);
                break;
            case "Pending":
                conclusionColor = new Color(170, 170, 172);
                break;
            default:
                conclusionColor = new Color(170, 170, 172);
                break;
        }

        return conclusionColor;
    }

    /// <summary>
    /// Returns the order number shortened by TextHelper.ShortNoTitle with a limit of 30. For the
    /// three audit types an empty string is passed in place of the order number.
    /// </summary>
    public static string GetPoAndServiceInfo(string orderNo, int serviceType)
    {
        var infoString = string.Empty;
        if (serviceType != (int)ApiTypeEnum.Audits.FactoryAudit &&
            serviceType != (int)ApiTypeEnum.Audits.Social_Compliance_Audit &&
            serviceType != (int)ApiTypeEnum.Audits.Simple_Factory_Audit)
        {
            infoString += orderNo;
        }

        return TextHelper.ShortNoTitle(infoString, 30);
    }

    /// <summary>
    /// A non-blank client reference always wins. Otherwise the raw order number is returned, unless
    /// the record carries the old-data mark, in which case it is passed through
    /// TextHelper.ShowFullPathName first.
    /// </summary>
    public static string ShowYourRefOrPONo(string clientReference, string orderNo, byte isOldData)
    {
        if (!string.IsNullOrWhiteSpace(clientReference))
        {
            return clientReference;
        }
        if (isOldData != (byte)SeneorDataMarkEnum.OldData)
        {
            return orderNo;
        }

        return TextHelper.ShowFullPathName(orderNo);
    }

    /// <summary>
    /// Drafts always show inspDate. Other records prefer the scheduled range: a single date when
    /// the end is blank or formats to the same text as the start, otherwise "start - end". If the
    /// start formats blank, the method falls back to inspDate. Because the comparison is on
    /// formatted text, two times that format the same collapse into one date.
    /// </summary>
    public static string ShowInspectionDateString(DateTime? inspDate, DateTime? misStartDate, DateTime? misEndDate, bool isDraft = false)
    {
        var dateString = string.Empty;
        if (isDraft)
        {
            dateString = TextHelper.ShowDateEn(inspDate, true);
        }
        else
        {
            var startDate = TextHelper.ShowDateEn(misStartDate, true);
            var endDate = TextHelper.ShowDateEn(misEndDate, true);
            if (string.IsNullOrWhiteSpace(startDate))
            {
                dateString = TextHelper.ShowDateEn(inspDate, true);
            }
            else
            {
                if (string.IsNullOrWhiteSpace(endDate) || startDate == endDate)
                {
                    dateString = startDate;
                }
                else
                {
                    dateString = startDate + " - " + endDate;
                }
            }
        }

        return dateString;
    }

    /// <summary>
    /// List-row variant: prefers misInspDate, falls back to inspDate, and adds " TBC" while
    /// runningStatus is below ScheduleConfirmed. The suffix is added only when some date was found,
    /// so two nulls give "" and never a bare " TBC".
    /// </summary>
    public static string ShowInspectionDateString(DateTime? inspDate, DateTime? misInspDate, int runningStatus)
    {
        var tbcString = runningStatus < (int)ApiTypeEnum.RunningStatus.ScheduleConfirmed
            ? " TBC"
            : "";
        var dateString = TextHelper.ShowDateEn(misInspDate, true);
        if (string.IsNullOrWhiteSpace(dateString))
        {
            dateString = TextHelper.ShowDateEn(inspDate, true);
        }

        if (!string.IsNullOrWhiteSpace(dateString))
        {
            dateString += tbcString;
        }

        return dateString;
    }

    /// <summary>
    /// Compact day-slash-month form, with the day as a plain integer (no leading zero) and the
    /// month from TextHelper.GetShortMonth. misInspDate is preferred and inspDate is the fallback;
    /// two nulls give "".
    /// </summary>
    public static string ShowOldInspectionDateString(DateTime? inspDate, DateTime? misInspDate)
    {
        var dateString = misInspDate.HasValue ? misInspDate.Value.Day + "/" + TextHelper.GetShortMonth(misInspDate.Value.Month) : "";
        if (string.IsNullOrWhiteSpace(dateString))
        {
            dateString = inspDate.HasValue ? inspDate.Value.Day + "/" + TextHelper.GetShortMonth(inspDate.Value.Month) : "";
        }

        return dateString;
    }

    /// <summary>
    /// True only for these eight inspection types. GetDecision switches on the same list, so a type
    /// added here should be added there too.
    /// </summary>
    public static bool HasDecision(int serviceTypeId)
    {
        switch (serviceTypeId)
        {
            case (int)ApiTypeEnum.Inspections.PreShipmentInspection:
            case (int)ApiTypeEnum.Inspections.DuringProductionInspection:
            case (int)ApiTypeEnum.Inspections.Full_Inspection:
            case (int)ApiTypeEnum.Inspections.BriefInspection:
            case (int)ApiTypeEnum.Inspections.ProductionMonitoringInspection:
            case (int)ApiTypeEnum.Inspections.ContainerLoadingSupervision:
            case (int)ApiTypeEnum.Inspections.Pre_ProductionSampleInspection:
            case (int)ApiTypeEnum.Inspections.In_LineInspection:
                return true;
        }

        return false;
    }

    /// <summary>
    /// Returns "APPROVED" or "REJECTED" when the conclusion matches either word in any case, so
    /// "approved" gives "APPROVED". Any other text, null, or a service type outside the eight
    /// decision types gives "".
    /// </summary>
    public static string GetDecision(string clientConclusion, int serviceTypeId)
    {
        var decision = "";
        var clientConclusionTrim = clientConclusion ?? "";
        switch (serviceTypeId)
        {
            case (int)ApiTypeEnum.Inspections.PreShipmentInspection:
            case (int)ApiTypeEnum.Inspections.DuringProductionInspection:
            case (int)ApiTypeEnum.Inspections.Full_Inspection:
            case (int)ApiTypeEnum.Inspections.BriefInspection:
            case (int)ApiTypeEnum.Inspections.ProductionMonitoringInspection:
            case (int)ApiTypeEnum.Inspections.ContainerLoadingSupervision:
            case (int)ApiTypeEnum.Inspections.Pre_ProductionSampleInspection:
            case (int)ApiTypeEnum.Inspections.In_LineInspection:
                if (string.Compare(clientConclusionTrim, "Approved", true) == 0)
                {
                    decision = "APPROVED";
                }
                else
                {
                    if (string.Compare(clientConclusionTrim, "Rejected", true) == 0)
                    {
                        decision = "REJECTED";
                    }
                }
                break;
        }

        return decision;
    }

    /// <summary>
    /// The result comes only from status and isCanceled, through GetRunningStatusName.
    /// </summary>
    public static string GetRunningStatusNameForList(int status, int isCanceled, object inspectionId, object otherInfo)
    {
        return GetRunningStatusName(status, isCanceled);
    }

    /// <summary>
    /// The cancellation codes are checked first, so isCanceled 1 or 5 overrides any status.
    /// Statuses 0 and 1 both read as a new booking, and any status not listed gives "".
    /// </summary>
    public static string GetRunningStatusName(int status, int isCanceled)
    {
        if (isCanceled == 1)
        {
            return "Aborted";
        }
        if (isCanceled == 5)
        {
            return "Cancellation confirmation";
        }

        switch (status)
        {
            case 0:
            case 1:
                return "Booking created";
            case (int)ApiTypeEnum.RunningStatus.ClientPricing:
                return "Awaiting confirmation";
            case (int)ApiTypeEnum.RunningStatus.InspectionArrange:
            case (int)ApiTypeEnum.RunningStatus.InspectionRelease:
                return "Inspection scheduling";
            case (int)ApiTypeEnum.RunningStatus.BaseData:
                return "Inspecting";
            case (int)ApiTypeEnum.RunningStatus.InspectionReportEdit:
            case (int)ApiTypeEnum.RunningStatus.InspectionReportConfirm:
                return "Report reviewing";
            case (int)ApiTypeEnum.RunningStatus.InspectionCompleted:
                return "Completed";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Reads the Root/Process rows from the XML through XmlHelper.GetDataTable and returns the
    /// Content of the row with the latest parseable Date. Rows whose Date fails
    /// ValidataionHelper.IsDateTime are skipped. Because the test is strictly greater-than, a tie
    /// keeps the earlier row. When no row has a valid date the result is "".
    /// </summary>
    public static string GetInspProcessRemark(string otherInfo)
    {
        var xmlHelper = new XmlHelper(otherInfo);
        IList<DataColumn> columns = new List<DataColumn>();
        columns.Add(new DataColumn("Uid", typeof(int)));
        columns.Add(new DataColumn("Name", typeof(string)));
        columns.Add(new DataColumn("Date", typeof(string)));
        columns.Add(new DataColumn("Content", typeof(string)));
        columns.Add(new DataColumn("Tags", typeof(string)));
        var processDt = xmlHelper.GetDataTable("Root/Process", columns);
        // Starting at MinValue lets the first valid date always replace it.
        var latestDate = DateTime.MinValue;
        var returnData = string.Empty;
        foreach (DataRow row in processDt.Rows)
        {
            var date = (row["Date"] ?? "").ToString();
            if (ValidataionHelper.IsDateTime(date))
            {
                var rowDate = DateTime.Parse(date);
                if (rowDate > latestDate)
                {
                    returnData = (row["Content"] ?? "").ToString();
                    latestDate = rowDate;
                }
            }
        }

        return returnData;
    }

    /// <summary>
    /// The reason text holds codes wrapped in pipes, and the search adds a pipe on each side of the
    /// code. If the code were 3, "|3|" would match, but "|13|" or a bare "3" with no pipes would
    /// not.
    /// </summary>
    public static bool IsPriceUnconfirmedByCate(string reason)
    {
        return ((reason ?? "").IndexOf("|" + ((int)ApiTypeEnum.RejectReasonType.PriceUnconfirmedByCategory).ToString() + "|") >= 0);
    }

    /// <summary>
    /// Same pipe-bounded search as above, for the area reason code.
    /// </summary>
    public static bool IsPriceUnconfirmedByArea(string reason)
    {
        return ((reason ?? "").IndexOf("|" + ((int)ApiTypeEnum.RejectReasonType.PriceUnconfirmedByArea).ToString() + "|") >= 0);
    }

    public static bool IsAQLLevelPerItem(int aqlLevelID)
    {
        return (
            (aqlLevelID != ((int)ApiTypeEnum.AQLLevelEnum.Level_I)) &&
            (aqlLevelID != ((int)ApiTypeEnum.AQLLevelEnum.Level_II)) &&
            (aqlLevelID != ((int)ApiTypeEnum.AQLLevelEnum.Level_III)) &&
            (aqlLevelID != ((int)ApiTypeEnum.AQLLevelEnum.S1)) &&
            (aqlLevelID != ((int)ApiTypeEnum.AQLLevelEnum.General_I)) &&
            (aqlLevelID != ((int)ApiTypeEnum.AQLLevelEnum.General_II)) &&
            (aqlLevelID != ((int)ApiTypeEnum.AQLLevelEnum.General_III)) &&
            (aqlLevelID != ((int)ApiTypeEnum.AQLLevelEnum.S2)) &&
            (aqlLevelID != ((int)ApiTypeEnum.AQLLevelEnum.S3)) &&
            (aqlLevelID != ((int)ApiTypeEnum.AQLLevelEnum.S4))
        );
    }

    /// <summary>
    /// A "Rejected" conclusion (in any case) always gives true. Otherwise the result is true only
    /// when strDate parses and lies less than 48 hours before now. An unparseable date gives false,
    /// and a future date gives negative hours and so also true. For example, 47 hours ago gives
    /// true and 49 hours ago gives false.
    /// </summary>
    public static bool CheckClientConclusionDate(string clientConclusion, string strDate)
    {
        var returnValue = false;
        if (string.Compare(clientConclusion, "Rejected", true) == 0)
        {
            returnValue = true;
        }
        else
        {
            if (ValidataionHelper.IsDateTime(strDate))
            {
                var myDate = DateTime.Parse(strDate);
                // Now is taken as UTC shifted by 8 hours, while DateTime.Parse attaches no offset.
                // The parsed date is therefore compared as if it were given in UTC+8.
                var dayDiff = DateTime.UtcNow.AddHours(8) - myDate;
                if (dayDiff.TotalHours < 48)
                {
                    returnValue = true;
                }
            }
        }

        return returnValue;
    }

    #endregion

    /// <summary>
    /// Returns the text at /Root/Items/ followed by nodeName. A blank nodeName returns "" before
    /// the XML is parsed. The name is pasted straight into the path, so it must be a plain element
    /// name.
    /// </summary>
    public static string GetUserSettingPermissionItem(string xmlContent, string nodeName)
    {
        if (string.IsNullOrWhiteSpace(nodeName))
        {
            return "";
        }

        var xmlHelper = new XmlHelper(xmlContent);
        var result = xmlHelper.GetNodeValue("/Root/Items/" + nodeName);
        return result;
    }

    /// <summary>
    /// Builds default AQL level, critical, major and minor picker items plus a custom flag for one
    /// service type. First it works out minimum quantities: full inspection fixes them at 100, and
    /// other types take the matching entry from the user's MinProductionQty setting. The switch
    /// then fills the pickers and replaces any minimum left at zero or below. A module id outside
    /// the switch returns blank PickerM items with the flag still true.
    /// </summary>
    public static (PickerM aqlLevelDV, PickerM aqlCriticalDV, PickerM aqlMajorDV, PickerM aqlMinorDV, bool isCustomAql) SetInspectionAqlDefaultValue(
        int moduleId,
        UserSetting? settings = null)
    {
        var defaultMinProduction = 0;
        var defaultMinProduction2ForDpi = 0;
        var defaultMinProductionPacked = 0;

        var isAqlCustom = true;
        var aqlLevelItem = new PickerM();
        var aqlCriticalItem = new PickerM();
        var aqlMajorItem = new PickerM();
        var aqlMinorItem = new PickerM();

        if (moduleId == (int)ApiTypeEnum.Inspections.Full_Inspection)
        {
            defaultMinProduction = 100;
            defaultMinProductionPacked = 100;
        }
        else
        {
            var minQtyOfProductions = UserHelper.GetUserSettingMinQtyOfProduction(settings?.MinProductionQty);
            // Production monitoring has no entry of its own and reads the during-production
            // quantities.
            var tmpModuleId = moduleId == (int)ApiTypeEnum.Inspections.ProductionMonitoringInspection
                          ? (int)ApiTypeEnum.Inspections.DuringProductionInspection
                          : moduleId;

            // The loop never breaks, so if several entries match, the last one wins.
            foreach (var minQtyOfProduction in minQtyOfProductions)
            {
                if (minQtyOfProduction.ServiceTypeId == tmpModuleId)
                {
                    defaultMinProduction = minQtyOfProduction.MinQty;
                    defaultMinProduction2ForDpi = minQtyOfProduction.MinQty2ForDPI;
                    defaultMinProductionPacked = minQtyOfProduction.MinQtyPacked;
                }
            }
        }

        switch (moduleId)
        {
            // Container loading always uses S3 with Not Allowed, 2.5 and 4.0, flagged as custom
            // and ignoring the user's AQL settings. Minimums left unset become 100.
            case (int)ApiTypeEnum.Inspections.ContainerLoadingSupervision:
                isAqlCustom = true;
                aqlLevelItem.Id = ((int)ApiTypeEnum.AQLLevelEnum.S3).ToString();
                aqlLevelItem.Value = "S3";
                aqlLevelItem.Title = "S3";
                aqlCriticalItem.Id = ((int)ApiTypeEnum.AQLCriticalEnum.Not_Allowed).ToString();
                aqlCriticalItem.Value = "Not Allowed";
                aqlMajorItem.Id = ((int)ApiTypeEnum.AQLMajorEnum.Value_2_5).ToString();
                aqlMajorItem.Value = "2.5";
                aqlMinorItem.Id = ((int)ApiTypeEnum.AQLMinorEnum.Value_4_0).ToString();
                aqlMinorItem.Value = "4.0";

                if (defaultMinProduction <= 0)
                {
                    defaultMinProduction = 100;
                }

                if (defaultMinProductionPacked <= 0)
                {
                    defaultMinProductionPacked = 100;
                }

                break;
            case (int)ApiTypeEnum.Inspections.PreShipmentInspection:
            case (int)ApiTypeEnum.Inspections.DuringProductionInspection:
            case (int)ApiTypeEnum.Inspections.ProductionMonitoringInspection:
                // The saved AQL is used only when it is marked custom and all four ids are
                // positive. A partly filled setting falls through to the defaults in the else
                // branch.
                if (settings != null &&
                    settings.IsAqlCustom == 1 &&
                    settings.AqlLevelId > 0 &&
                    settings.AqlCriticalId > 0 &&
                    settings.AqlMajorId > 0 &&
                    settings.AqlMinorId > 0)
                {
                    isAqlCustom = settings.IsAqlCustom == 1;
                    aqlLevelItem.Id = settings.AqlLevelId.ToString();
                    aqlLevelItem.Value = settings.AqlLevel;
                    aqlLevelItem.Title = settings.AqlLevelName;
                    aqlCriticalItem.Id = settings.AqlCriticalId.ToString();
                    aqlCriticalItem.Value = settings.AqlCritical;
                    aqlMajorItem.Id = settings.AqlMajorId.ToString();
                    aqlMajorItem.Value = settings.AqlMajor;
                    aqlMinorItem.Id = settings.AqlMinorId.ToString();
                    aqlMinorItem.Value = settings.AqlMinor;
                }
                else
                {
                    // The default level is S4 for production monitoring and Level II for the other
                    // two types. All three get Not Allowed, 2.5 and 4.0 and are marked not custom.
                    if (moduleId == (int)ApiTypeEnum.Inspections.ProductionMonitoringInspection)
                    {
                        aqlLevelItem.Id = ((int)ApiTypeEnum.AQLLevelEnum.S4).ToString();
                        aqlLevelItem.Value = "S4";
                        aqlLevelItem.Title = "S4";
                    }
                    else
                    {
                        aqlLevelItem.Id = ((int)ApiTypeEnum.AQLLevelEnum.Level_II).ToString();
                        aqlLevelItem.Value = "II";
                        aqlLevelItem.Title = "Level II";
                    }

                    isAqlCustom = false;
                    aqlCriticalItem.Id = ((int)ApiTypeEnum.AQLCriticalEnum.Not_Allowed).ToString();
                    aqlCriticalItem.Value = "Not Allowed";
                    aqlMajorItem.Id = ((int)ApiTypeEnum.AQLMajorEnum.Value_2_5).ToString();
                    aqlMajorItem.Value = "2.5";
                    aqlMinorItem.Id = ((int)ApiTypeEnum.AQLMinorEnum.Value_4_0).ToString();
                    aqlMinorItem.Value = "4.0";
                }

                // For unset minimums, pre-shipment gets 100 for production and 80 for packed,
                // while during production and monitoring get 10 and 0.
                if (defaultMinProduction <= 0)
                {
                    if (moduleId == (int)ApiTypeEnum.Inspections.PreShipmentInspection)
                    {
                        defaultMinProduction = 100;
                    }

                    if (moduleId == (int)ApiTypeEnum.Inspections.DuringProductionInspection ||
                        moduleId == (int)ApiTypeEnum.Inspections.ProductionMonitoringInspection)
                    {
                        defaultMinProduction = 10;
                    }
                }

                if (defaultMinProductionPacked <= 0)
                {
                    if (moduleId == (int)ApiTypeEnum.Inspections.PreShipmentInspection)
                    {
                        defaultMinProductionPacked = 80;
                    }

                    if (moduleId == (int)ApiTypeEnum.Inspections.DuringProductionInspection ||
                        moduleId == (int)ApiTypeEnum.Inspections.ProductionMonitoringInspection)
                    {
                        defaultMinProductionPacked = 0;
                    }
                }

                break;
            // Full inspection has no sampling level, so the Ids stay unset and the pickers show
            // placeholder text.
            case (int)ApiTypeEnum.Inspections.Full_Inspection:
                isAqlCustom = false;
                aqlLevelItem.Value = "--";
                aqlLevelItem.Title = "--";
                aqlCriticalItem.Value = "N/A, actual finding";
                aqlMajorItem.Value = "N/A, actual finding";
                aqlMinorItem.Value = "N/A, actual finding";

                break;
        }

        string minSampleSizeForm = "";
        string minSampleSizePacked = "";
        var minSampleSizePackingOver50 = "";
        if (moduleId == (int)ApiTypeEnum.Inspections.DuringProductionInspection
            || moduleId == (int)ApiTypeEnum.Inspections.ProductionMonitoringInspection)
        {
            if (defaultMinProduction2ForDpi <= 0)
            {
                minSampleSizeForm = defaultMinProduction.ToString() + "|" + 30;
            }
            else
            {
                minSampleSizeForm = defaultMinProduction.ToString() + "|" + defaultMinProduction2ForDpi;
            }
        }
        else
        {
            minSampleSizeForm = defaultMinProduction.ToString();
        }

        minSampleSizePacked = defaultMinProductionPacked.ToString();
        minSampleSizePackingOver50 = settings?.NotMetMinQty;
 
        return (aqlLevelItem, aqlCriticalItem, aqlMajorItem, aqlMinorItem, isAqlCustom);

    }

    /// <summary>
    /// Returns whole calendar days from today to the later of the two dates, ignoring the time of
    /// day. For example, today the 10th and a later date of the 13th give 3. The result is negative
    /// once that date has passed and null when both dates are null.
    /// </summary>
    public static int? GetDaysBeforeInspecting(DateTime? planDate, DateTime? misStartDate)
    {
        var maxInspectionDate = GetMaxInspectionDate(planDate, misStartDate);
        if (maxInspectionDate == null)
        {
            return null;
        }
        else
        {
            return (maxInspectionDate.Value.Date - DateTime.Now.Date).Days;
        }
    }

    /// <summary>
    /// Returns the later of the two dates. DateTime.MinValue stands for "no date", so both inputs
    /// null, or an input that is itself MinValue, gives null.
    /// </summary>
    public static DateTime? GetMaxInspectionDate(DateTime? planDate, DateTime? misStartDate)
    {
        var date = DateTime.MinValue;
        if (planDate != null)
        {
            date = planDate.Value;
        }

        if (misStartDate != null)
        {
            if (misStartDate > date)
            {
                date = misStartDate.Value;
            }
        }

        if (date == DateTime.MinValue)
        {
            return null;
        }
        else
        {
            return date;
        }
    }

    /// <summary>
    /// Unknown ids give an empty string.
    /// </summary>
    public static string GetServiceTypeName(int typeId)
    {
        // Ids from ApiTypeEnum.Inspections, ApiTypeEnum.Audits, EnumServiceType and
        // ServiceTypeIdEnum share one switch. C# rejects duplicate case constants, so these ids
        // must stay distinct for the method to compile.
        switch (typeId)
        {
            case (int)ApiTypeEnum.Inspections.PreShipmentInspection:
                return "Pre-Shipment Inspection";
            case (int)ApiTypeEnum.Inspections.InitialProductionInspection:
                return "Re Pre-Shipment Inspection";
            case (int)ApiTypeEnum.Inspections.DuringProductionInspection:
                return "During Production Inspection";
            case (int)ApiTypeEnum.Inspections.ContainerLoadingSupervision:
                return "Container Loading Supervision";
            case (int)ApiTypeEnum.Audits.FactoryAudit:
                return "Factory Audit";
            case (int)ApiTypeEnum.Audits.Simple_Factory_Audit:
                return "Simple Factory Audit";
            case (int)ApiTypeEnum.Audits.Social_Compliance_Audit:
                return "General Social Compliance Audit";
            case (int)ApiTypeEnum.Audits.Credit_Audit:
                return "Credit Audit";
            case (int)ApiTypeEnum.Inspections.Full_Inspection:
                return "Full Inspection";
            case (int)ApiTypeEnum.Inspections.BriefInspection:
                return "Brief Inspection";
            case (int)ApiTypeEnum.Inspections.ProductionMonitoringInspection:
                return "Production Monitoring";
            case (int)ApiTypeEnum.Audits.SedexSMetaAudit:
                return "Sedex SMETA Audit";
            case (int)ApiTypeEnum.Inspections.SampleChecking:
                return "Sample Checking";
            case (int)ApiTypeEnum.Inspections.SamplePicking:
                return "Sample Picking";
            case (int)ApiTypeEnum.Inspections.FirstArticleInspection:
                return "First Article Inspection";
            case (int)EnumServiceType.PBPI:
                return "Piece by Piece Inspection";
            case (int)ApiTypeEnum.Inspections.Pre_ProductionSampleInspection:
                return "Pre-Production Inspection";
            case (int)ApiTypeEnum.Inspections.In_LineInspection:
                return "In-line Inspection";
            case (int)ApiTypeEnum.Inspections.ComplianceOfficerCertificate:
                return "C.O.C";
            case (int)ApiTypeEnum.Inspections.ETI:
                return "ETI";
            case (int)ApiTypeEnum.Inspections.CompanyAuthenticationAudit:
                return "Company Authentication Audit";
            case (int)ApiTypeEnum.Inspections.TechnicalQualityAudit:
                return "Technical Quality Audit";
            case (int)ApiTypeEnum.Inspections.Training:
                return "Training";
            case (int)Models.Enums.ServiceTypeIdEnum.LabTesting:
                return "Lab Testing";
            case (int)ApiTypeEnum.Inspections.Others:
                return "Others";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// True when the form is an inspection form and the service is pre-shipment, production
    /// monitoring, during production or full inspection. It is also true for container loading or
    /// any of the three audits, whatever the form type. The check is written negated: false unless
    /// one of those two groups holds.
    /// </summary>
    public static bool AppCanEditRole(int formType, int serviceTypeId)
    {
        var inspectionList = new List<int>()
        {
            (int)ApiTypeEnum.Inspections.PreShipmentInspection,
            (int)ApiTypeEnum.Inspections.ProductionMonitoringInspection,
            (int)ApiTypeEnum.Inspections.DuringProductionInspection,
            (int)ApiTypeEnum.Inspections.Full_Inspection
        };

        if (!((formType == (int)ApiTypeEnum.ReportSampleFormTypes.Inspection) && inspectionList.Contains(serviceTypeId)) &&
            !(serviceTypeId == (int)ApiTypeEnum.Inspections.ContainerLoadingSupervision ||
            serviceTypeId == (int)ApiTypeEnum.Audits.FactoryAudit ||
            serviceTypeId == (int)ApiTypeEnum.Audits.Simple_Factory_Audit ||
            serviceTypeId == (int)ApiTypeEnum.Audits.Social_Compliance_Audit))
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Allows the same eight service types as AppCanEditRole, but without any form-type check.
    /// </summary>
    public static bool AppCanEditService(int serviceTypeId)
    {
        var serviceTypes = new List<int>()
            {
                    (int)ApiTypeEnum.Inspections.PreShipmentInspection,
                    (int)ApiTypeEnum.Inspections.ProductionMonitoringInspection,
                    (int)ApiTypeEnum.Inspections.DuringProductionInspection,
                    (int)ApiTypeEnum.Inspections.Full_Inspection,
                    (int)ApiTypeEnum.Inspections.ContainerLoadingSupervision,
                    (int)ApiTypeEnum.Audits.FactoryAudit,
                    (int)ApiTypeEnum.Audits.Simple_Factory_Audit,
                    (int)ApiTypeEnum.Audits.Social_Compliance_Audit,
            };

        return serviceTypes.Contains(serviceTypeId);
    }

    public static string ParseSAStandard(XmlHelper xmlHelper)
    {
        //AuditStandard
        return xmlHelper.GetNodeValue("Root/Forms/AuditStandard");
    }

    /// <summary>
    /// Reads the Root/Sa8000 rows into 21 string columns: Profile and nine topic columns, each
    /// paired with a matching Weight column, plus Pillar.
    /// </summary>
    public static DataTable ParseSa8000FieldsOfSA(XmlHelper xmlHelper)
    {
        IList<DataColumn> columns = new List<DataColumn>
        {
            new("Profile", typeof(string)),
            new("ProfileWeight", typeof(string)),
            new("ChildLabor", typeof(string)),
            new("ChildLaborWeight", typeof(string)),
            new("ForcedLabor", typeof(string)),
            new("ForcedLaborWeight", typeof(string)),
            new("HealthAndSafety", typeof(string)),
            new("HealthAndSafetyWeight", typeof(string)),
            new("Discrimination", typeof(string)),
            new("DiscriminationWeight", typeof(string)),
            new("FreedomAndRights", typeof(string)),
            new("FreedomAndRightsWeight", typeof(string)),
            new("WorkingHours", typeof(string)),
            new("WorkingHoursWeight", typeof(string)),
            new("Remuneration", typeof(string)),
            new("RemunerationWeight", typeof(string)),
            new("Environmental", typeof(string)),
            new("EnvironmentalWeight", typeof(string)),
            new("BusinessEthic", typeof(string)),
            new("BusinessEthicWeight", typeof(string)),
            new("Pillar", typeof(string))
        };

        var dataTable = xmlHelper.GetDataTable("Root/Sa8000", columns);
        return dataTable;
    }

    /// <summary>
    /// Same pattern for the Root/Smeta node, with three string columns: Fields, Other and Pillar.
    /// </summary>
    public static DataTable ParseSmetaFieldsOfSA(XmlHelper xmlHelper)
    {
        IList<DataColumn> columns = new List<DataColumn>();
        columns.Add(new DataColumn("Fields", typeof(string)));
        columns.Add(new DataColumn("Other", typeof(string)));
        columns.Add(new DataColumn("Pillar", typeof(string)));

        var dataTable = xmlHelper.GetDataTable("Root/Smeta", columns);
        return dataTable;
    }

    /// <summary>
    /// True for four audit types, including Sedex SMETA. Credit_Audit is not among them, although
    /// GetServiceTypeName gives it a name.
    /// </summary>
    public static bool IsAudit(int serviceTypeId)
    {
        return (
            serviceTypeId == (int)ApiTypeEnum.Audits.FactoryAudit ||
            serviceTypeId == (int)ApiTypeEnum.Audits.Simple_Factory_Audit ||
            serviceTypeId == (int)ApiTypeEnum.Audits.Social_Compliance_Audit ||
            serviceTypeId == (int)ApiTypeEnum.Audits.SedexSMetaAudit
        );
    }
}
