/*
 * Holds one product entry as bindable state; the CommunityToolkit generator turns each underscored
 * field into a public property that raises change notifications when set.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.ComponentModel.DataAnnotations;
using static Microsoft.Maui.ApplicationModel.Permissions;

namespace CyleVia.PortalApp.Models.ViewModels
{
    public partial class AddBookingProductModel : ObservableObject
    {
        [ObservableProperty] public string _id;
        [ObservableProperty] public string _productName;
        [ObservableProperty] public string _orderNo;
        [ObservableProperty] public string _reference;
        [ObservableProperty] public string _quantity;
        [ObservableProperty] public string _unit;
        [ObservableProperty] public bool _hasUnitOther;
        [ObservableProperty] public string _unitOther;
        [ObservableProperty] public bool _hasPieces;
        [ObservableProperty] public string _pieces;
        [ObservableProperty] public bool _isEdit;
        [ObservableProperty] public bool _isShowDetail;
        /// <summary>
        /// Starts true, so the detail view begins hidden; nothing here keeps it the opposite of
        /// IsShowDetail, so callers must set both.
        /// </summary>
        [ObservableProperty] public bool _isNotShowDetail = true;
        [ObservableProperty] public int _orderIndex;
    }
}
