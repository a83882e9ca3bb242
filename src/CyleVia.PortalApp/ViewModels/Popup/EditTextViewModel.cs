/*
 * View model for a popup that edits a single text entry (TextM). Validate rejects blank content,
 * and Normalize trims the content.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.ViewModels.Popup;

public partial class EditTextViewModel : EditPopupViewModelBase<TextM>
{
    [ObservableProperty]
    private ObservableCollection<PickerM> _unitList;

    [ObservableProperty]
    private PickerM _unit;

    [ObservableProperty]
    private string _piecesText;

    [ObservableProperty]
    private bool _isShowPieces;

    [ObservableProperty]
    private bool _needUpdateAql;

    public EditTextViewModel(
        INavigationService navigationService,
        ISettingService settingService,
        IIdentityService identityService)
        : base(navigationService,
               settingService,
               identityService)
    {
    }

    public override async Task<bool> Validate()
    {
        // Whitespace-only content counts as empty, so Normalize's Trim never gets a null value
        // after this check passes.
        if (string.IsNullOrWhiteSpace(CurrentItem.Content))
        {
            await Helpers.ShowHelper.Tips("Text is empty");
            return false;
        }

        return true;
    }

    public override async Task Normalize()
    {
        await Task.Run(() =>
        {
            // Removes leading and trailing whitespace and keeps the inner text as it is.
            CurrentItem.Content = CurrentItem.Content.Trim();
        });
    }
}
