/*
 * View model for a popup that edits one order product line (OrderProM). It keeps a unit picker in
 * step with the item's Unit text and shows a "pieces per unit" field only for sets, packs and
 * bags. When the edited item is replaced, it subscribes to that item's changes and selects the
 * matching unit. Picking a unit writes it back to the item, and each change of the item's Unit
 * resets the unit-dependent fields through UpdateUnit. Validate checks the entered values, and
 * Normalize fills in derived fields.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.ObjectModel;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.ViewModels.Popup;

public partial class EditProductViewModel : EditPopupViewModelBase<OrderProM>
{
    /// <summary>
    /// Fixed choices for the unit picker, filled once in the constructor.
    /// </summary>
    [ObservableProperty]
    private ObservableCollection<PickerM> _unitList;

    /// <summary>
    /// Selected unit; Validate and Normalize read it rather than CurrentItem.Unit.
    /// </summary>
    [ObservableProperty]
    private PickerM _unit;

    /// <summary>
    /// Singular unit word used to label the pieces-per-unit input; empty when that input is hidden.
    /// </summary>
    [ObservableProperty]
    private string _piecesText;

    [ObservableProperty]
    private bool _isShowPieces;

    public EditProductViewModel(
        INavigationService navigationService,
        ISettingService settingService,
        IIdentityService identityService)
        : base(navigationService,
               settingService,
               identityService)
    {
        // Id and Value are the same text for every entry, so matching by Value here and checking
        // by Id in Validate agree.
        UnitList = [
            new PickerM(){Id="pieces",Value="pieces"},
            new PickerM(){Id="sets",Value="sets"},
            new PickerM(){Id="pairs",Value="pairs"},
            new PickerM(){Id="packs",Value="packs"},
            new PickerM(){Id="bags",Value="bags"},
            new PickerM(){Id="kgs",Value="kgs"},
            new PickerM(){Id="coils",Value="coils"},
            new PickerM(){Id="bundles",Value="bundles"},
            new PickerM(){Id="meters",Value="meters"},
            new PickerM(){Id="yards",Value="yards"},
            new PickerM(){Id="tons",Value="tons"},
            new PickerM(){Id="other",Value="other"},
        ];
    }

    public override void EditPopupViewModelBase_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "CurrentItem")
        {
            if (CurrentItem is null)
            {
                return;
            }
            CurrentItem.PropertyChanged += CurrentItem_PropertyChanged;

            // Matching ignores case, so a stored "Sets" selects the "sets" entry; if nothing
            // matches, Unit keeps its previous selection.
            var unit = UnitList.FirstOrDefault(s => s.Value.Equals(CurrentItem.Unit, StringComparison.OrdinalIgnoreCase));
            if (unit is not null)
            {
                Unit = unit;
            }
            // Runs even when no unit matched, so the pieces and other-unit fields still match the
            // item's current Unit text.
            UpdateUnit();
        }
        else if (e.PropertyName == "Unit")
        {
            if (Unit is null)
            {
                return;
            }
            // Copies the picked unit into the item; the subscription above then sees the item's
            // Unit change and calls UpdateUnit.
            CurrentItem.Unit = Unit.Value;
        }
    }

    public override void CurrentItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "Unit")
        {
            UpdateUnit();
        }
    }

    private void UpdateUnit()
    {
        // The switch compares case-sensitively against the lower-case unit names.
        switch (CurrentItem.Unit)
        {
            // Sets, packs and bags show the pieces field labelled in the singular (for example,
            // "packs" gives "pack") and drop any other-unit text.
            case "sets":
                PiecesText = "set";
                IsShowPieces = true;
                CurrentItem.HasUnitOther = false;
                CurrentItem.UnitOther = string.Empty;
                break;
            case "packs":
                PiecesText = "pack";
                IsShowPieces = true;
                CurrentItem.HasUnitOther = false;
                CurrentItem.UnitOther = string.Empty;
                break;
            case "bags":
                PiecesText = "bag";
                IsShowPieces = true;
                CurrentItem.HasUnitOther = false;
                CurrentItem.UnitOther = string.Empty;
                break;
            // "other" keeps UnitOther for the user to fill in, but clears Pieces and hides that
            // field.
            case "other":
                PiecesText = string.Empty;
                IsShowPieces = false;
                CurrentItem.HasUnitOther = true;
                CurrentItem.Pieces = string.Empty;
                break;
            // Every remaining unit clears both the other-unit text and the pieces count.
            default:
                PiecesText = string.Empty;
                IsShowPieces = false;
                CurrentItem.HasUnitOther = false;
                CurrentItem.UnitOther = string.Empty;
                CurrentItem.Pieces = string.Empty;
                break;
        }
    }

    public override async Task Normalize()
    {
        await Task.Run(() =>
        {
            // A new Id is generated on every call, replacing any Id the item already had.
            CurrentItem.Id = Guid.NewGuid().ToString();
            // Unit must not be null here; Validate rejects a null Unit.
            CurrentItem.Unit = Unit.Value;
            // The flags come from whether the text is non-blank, not from the chosen unit.
            CurrentItem.HasUnitOther = !string.IsNullOrWhiteSpace(CurrentItem.UnitOther);
            CurrentItem.HasPieces = !string.IsNullOrWhiteSpace(CurrentItem.Pieces);
        });
    }

    /// <summary>
    /// Checks run in order, and the first failure shows its message and returns false.
    /// </summary>
    public override async Task<bool> Validate()
    {
        if (string.IsNullOrWhiteSpace(CurrentItem.ProductName))
        {
            await Helpers.ShowHelper.Tips("Product Name is empty");
            return false;
        }
        if (!Helpers.ValidataionHelper.IsInt(CurrentItem.Quantity))
        {
            await Helpers.ShowHelper.Tips("Quantity is not Number");
            return false;
        }

        if (Unit is null || string.IsNullOrWhiteSpace(Unit.Id))
        {
            await Helpers.ShowHelper.Tips("Unit is empty");
            return false;
        }

        if (Unit.Id.Equals("other", StringComparison.OrdinalIgnoreCase) && string.IsNullOrWhiteSpace(CurrentItem.UnitOther))
        {
            await Helpers.ShowHelper.Tips("Unit other is empty");
            return false;
        }

        // The pieces count is required only for units that show the pieces field, for example
        // "packs" with Pieces "abc" shows "Number of pieces per packs not Number".
        if (Unit.Id.Equals("sets", StringComparison.OrdinalIgnoreCase) || Unit.Id.Equals("packs", StringComparison.OrdinalIgnoreCase) || Unit.Id.Equals("bags", StringComparison.OrdinalIgnoreCase))
        {
            if (!Helpers.ValidataionHelper.IsInt(CurrentItem.Pieces))
            {
                await Helpers.ShowHelper.Tips($"Number of pieces per {Unit.Id} not Number");
                return false;
            }
        }

        return true;
    }
}
