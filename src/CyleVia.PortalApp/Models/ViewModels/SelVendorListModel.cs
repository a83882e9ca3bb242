/*
 * Holds one factory row with contact details and display flags. Each [ObservableProperty] field
 * becomes a generated property that raises change notifications.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyleVia.PortalApp.Models.ViewModels;

public partial class SelVendorListModel : ObservableObject
{
    [ObservableProperty]
    public string _factoryID;

    [ObservableProperty]
    public string _factoryName_En;

    [ObservableProperty]
    public string _locationName;

    [ObservableProperty]
    public string _address_En;

    [ObservableProperty]
    public string _conEnglishName;

    [ObservableProperty]
    public string _conTel;

    [ObservableProperty]
    public string _conMobile;

    [ObservableProperty]
    public string _conEmail;

    [ObservableProperty]
    public bool _isSelected;

    /// <summary>
    /// This width is a string, not a double.
    /// </summary>
    [ObservableProperty]
    public string _detailWidth;

    /// <summary>
    /// Starts true while IsShowDetail starts false. Nothing here keeps the two flags opposite, so
    /// callers must set both.
    /// </summary>
    [ObservableProperty]
    public bool _isNotShowDetail = true;

    [ObservableProperty]
    public bool _isShowDetail;

    [ObservableProperty]
    public bool _isEdit;
   
}
