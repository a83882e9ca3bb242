/*
 * View-model holding minimum production quantities for one service type; each field is exposed as
 * a change-notifying property for binding, with no commands or logic of its own.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace CyleVia.PortalApp.ViewModels.Users;
/// <seealso cref="CommunityToolkit.Mvvm.ComponentModel.ObservableObject"/>
public partial class MinQtyOfProductionVm : ObservableObject
{
    #region properties

    [ObservableProperty]
    private int _serviceTypeId;

    [ObservableProperty]
    private string _serviceTypeAbbr;

    [ObservableProperty]
    private string _serviceTypeName;

    [ObservableProperty]
    private int _minQty;

    [ObservableProperty]
    private int _minQty2ForDPI;

    [ObservableProperty]
    private int _minQtyPacked;

    #endregion properties
}
