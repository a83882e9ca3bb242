/*
 * Fetches the user's earlier inspections of one service type, page by page, and turns each into a
 * row for a picker. GetListData sends the current keyword (empty when none) and ServiceTypeId,
 * with Indexs as the page index. MapData shortens long text and formats the reference and date
 * through helpers.
 */
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Inspections;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Inspections;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.ViewModels.Popup;

/// <summary>
/// Lists the user's earlier inspections of one service type, to use one as the reference of a
/// new booking.
/// </summary>
public class SelInspViewModel : ListPopupViewModelBase<SelOrderListM, InspectionList>
{
    private readonly IInspectionService _inspectionService;

    public SelInspViewModel(IInspectionService inspectionService, INavigationService navigationService, ISettingService settingService, IIdentityService identityService)
        : base(navigationService, settingService, identityService)
    {
        _inspectionService = inspectionService;
    }

    /// <summary>
    /// Must be set before the list loads, because it goes into every request.
    /// </summary>
    public int ServiceTypeId { get; set; }

    public bool IsSedex { get; set; }

    public override async Task<HttpResultBase> GetListData()
    {
        return await _inspectionService.GetOldInspList(new GetInspOldPageInput { KeyWord = SearchKeywords ?? "", ServiceTypeId = ServiceTypeId }, index: Indexs);
    }

    public override Func<InspectionList, SelOrderListM> MapData()
    {
        // Product and vendor pass through TextHelper.ShortTitle with limits 85 and 30; the
        // reference and date depend on the old-data flag and the running status. The inspection id
        // becomes a string.
        return o => new SelOrderListM
        {
            Product = TextHelper.ShortTitle(o.ProductName, 85),
            Type = o.ServiceTypeAbbr,
            Vendor = TextHelper.ShortTitle(o.FactoryName_En, 30),
            Ref = InspectionHelper.ShowYourRefOrPONo(o.ClientReference, o.OrderNo, o.IsOldData),
            Date = InspectionHelper.ShowInspectionDateString(o.InspectionDate, o.MisStartDate, o.RunningStatus),
            InspectionNo = o.InspectionNo,
            InspectionID = o.InspectionID.ToString(),
        };
    }
}
