/*
 * Order line for data binding: the toolkit turns each [ObservableProperty] field into a generated
 * property that raises change notifications, and the model holds text values plus flags for
 * editing and detail display.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyleVia.PortalApp.ViewModels.Models;

public partial class OrderProM : ObservableObject
{
    [ObservableProperty]
    public string _id;

    [ObservableProperty]
    public string _productName;

    [ObservableProperty]
    public string _orderNo;

    [ObservableProperty]
    public string _reference;

    [ObservableProperty]
    public string _quantity;

    [ObservableProperty]
    public string _unit;

    [ObservableProperty]
    public bool _hasUnitOther;

    [ObservableProperty]
    public string _unitOther;

    [ObservableProperty]
    public bool _hasPieces;

    [ObservableProperty]
    public string _pieces;

    [ObservableProperty]
    public bool _isEdit;

    [ObservableProperty]
    public bool _isShowDetail;

    /// <summary>
    /// Starts true while _isShowDetail starts false; nothing here links the two, so callers must
    /// set both.
    /// </summary>
    [ObservableProperty]
    public bool _isNotShowDetail = true;

    [ObservableProperty]
    public int _orderIndex;
}
