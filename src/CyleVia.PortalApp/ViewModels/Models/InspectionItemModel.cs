/*
 * Bindable inspection entry whose toolkit-generated properties notify the UI when the title,
 * identifier, info or expansion state changes.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace CyleVia.PortalApp.ViewModels.Models;

public partial class InspectionItemM : ObservableObject
{
    [ObservableProperty] public string _title;

    [ObservableProperty] public string _sid;
    [ObservableProperty] public string _info;

    /// <summary>
    /// Each entry starts collapsed and counts as having info until these are set otherwise.
    /// </summary>
    [ObservableProperty] public bool _isExpanded = false;
    [ObservableProperty] public bool _hasInfo = true;
}
