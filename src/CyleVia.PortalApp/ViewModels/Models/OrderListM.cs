/*
 * Holds the display values for one order list row; the toolkit's source generator turns each
 * [ObservableProperty] field into a public property that raises change notifications, so bound
 * views refresh when a value is set through that property.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace CyleVia.PortalApp.ViewModels.Models;

public partial class OrderListM : ObservableObject
{
    [ObservableProperty]
    private string _product;

    [ObservableProperty]
    private string _result;

    [ObservableProperty]
    private string _pO;

    [ObservableProperty]
    private string _type;

    [ObservableProperty]
    private string _ref;

    [ObservableProperty]
    private string _inspectionNo;

    [ObservableProperty]
    private string _vendor;

    [ObservableProperty]
    private string _date;

    [ObservableProperty]
    private string _status;

    [ObservableProperty]
    private string _inspectionID;

    [ObservableProperty]
    public string _productPic;

    [ObservableProperty]
    public string _productPicUrl;

    [ObservableProperty]
    public Color _resultColor;

    [ObservableProperty]
    public string _yourDecision;

    [ObservableProperty]
    public bool _hasDecision;

    /// <summary>
    /// Plain auto-property: unlike the generated properties, assigning it raises no change
    /// notification.
    /// </summary>
    public ImageSource ImageSource { get; set; }
}
