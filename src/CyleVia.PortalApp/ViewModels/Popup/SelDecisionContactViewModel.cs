/*
 * Keeps a multi-select of e-mails. Toggle adds a picked item to SelectedEmailList or removes it,
 * and Done raises OnFinishedEdit with a snapshot of that selection.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Base;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.ViewModels.Popup;

/// <summary>
/// Picks several e-mail addresses from the contacts; Done hands the selection on.
/// </summary>
public partial class SelDecisionContactViewModel : PopupViewModelBase
{
    [ObservableProperty]
    private ObservableCollection<PickerM> _emailList = [];

    /// <summary>
    /// Its order follows the order in which items were toggled on.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<PickerM> _selectedEmailList = [];

    public SelDecisionContactViewModel(INavigationService navigationService, ISettingService settingService, IIdentityService identityService)
        : base(navigationService, settingService, identityService)
    {
    }

    public event EventHandler<IEnumerable<PickerM>> OnFinishedEdit;

    [RelayCommand]
    private void Toggle(PickerM item)
    {
        // Matches by Value, not by reference, so an equal address from another PickerM instance
        // counts as already selected and is removed.
        var selected = SelectedEmailList.FirstOrDefault(s => s.Value == item.Value);
        if (selected != null)
        {
            SelectedEmailList.Remove(selected);
        }
        else
        {
            SelectedEmailList.Add(item);
        }
    }

    [RelayCommand]
    private void Done() => OnFinishedEdit?.Invoke(this, SelectedEmailList.ToList());
}
