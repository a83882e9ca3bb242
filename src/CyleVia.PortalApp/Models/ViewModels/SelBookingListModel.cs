/*
 * Holds one booking row for a selectable list. CommunityToolkit.Mvvm generates a change-notifying
 * public property from each [ObservableProperty] field, so bindings refresh when a value is set.
 */
using CommunityToolkit.Mvvm.ComponentModel;
namespace CyleVia.PortalApp.Models.ViewModels;

public partial class SelBookingListModel : ObservableObject
{
    [ObservableProperty]
    public string _product;
    [ObservableProperty]
    public string _result;
    /// <summary>
    /// The generated property is named PO, because the generator drops the underscore and
    /// upper-cases the first letter.
    /// </summary>
    [ObservableProperty]
    public string _pO;
    [ObservableProperty]
    public string _type;
    [ObservableProperty]
    public string _ref;
    [ObservableProperty]
    public string _inspectionNo;
    [ObservableProperty]
    public string _vendor;
    [ObservableProperty]
    public string _date;
    [ObservableProperty]
    public string _status;
    [ObservableProperty]
    public string _inspectionID;
    /// <summary>
    /// The three widths are doubles, unlike the string width in the vendor row model.
    /// </summary>
    [ObservableProperty]
    public double _mainDetailWidth;
    [ObservableProperty]
    public double _secondDetailWidth;
    [ObservableProperty]
    public double _detailWidth;
    [ObservableProperty]
    public bool _isSelected;

}
