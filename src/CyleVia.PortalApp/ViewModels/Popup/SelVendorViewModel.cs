/*
 * A popup list view model that pages vendor (Factory) records from IUserService, maps each into a
 * SelVendorListM row and lets the user add, edit or delete rows. Add and edit open EditVendorView.
 * When its view model raises OnFinishedEdit, the row is written into SelList and sent with
 * SetInspFactory, then the popup is hidden and the list is reloaded from page 1. Delete confirms,
 * calls DeleteInspFactory and reloads the same way. PopupLoading blocks add and edit while an
 * editor is open and is cleared once ShowPopupAsync completes.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Maui.Views;
using Microsoft.Maui.Controls;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Extensions.DependencyInjection;

using System.Diagnostics.CodeAnalysis;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.User;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Models.Users;
using System.Runtime.CompilerServices;
using CyleVia.PortalApp.Views.Popup;
using CyleVia.PortalApp.ViewModels.Home;

namespace CyleVia.PortalApp.ViewModels.Popup;

public partial class SelVendorViewModel : ListPopupViewModelBase<SelVendorListM, Factory>, IPopupContainerViewModelBase
{
    private readonly IUserService _iUserService;
    public Command AddVendorCommand { get; set; }
    public Command<object> RemoveVendorCommand { get; set; }
    public Command<object> EditVendorCommand { get; set; }
    /// <summary>
    /// Read only by the CanExecute checks of the add and edit commands. A change takes effect only
    /// after ChangeCanExecute is called on both.
    /// </summary>
    public bool PopupLoading { get; set; }
    private readonly INavigationService navigationService;
    /// <summary>
    /// The editor popup that is open right now, or null. Used to unsubscribe on close, to hide it
    /// after a save and by CloseAllPopup.
    /// </summary>
    private CommunityToolkit.Maui.Views.Popup editVendorView;
    private readonly IServiceProvider serviceProvider;
    public SelVendorViewModel(IUserService iUserService
        , INavigationService navigationService
        , IServiceProvider serviceProvider
        , ISettingService settingService
        , IIdentityService identityService) :
        base(navigationService, settingService, identityService)
    {
        this._iUserService = iUserService;
        this.navigationService = navigationService;
        this.serviceProvider = serviceProvider;
        // The server pages vendors by 15 (UserService.GetFactoryPage).
        Size = 15;

        this.AddVendorCommand = new(AddVendorAction, o =>
        {
            return !PopupLoading;
        });
        this.EditVendorCommand = new(EditVendorAction, o =>
        {
            return !PopupLoading;
        });
        // Unlike add and edit, remove has no CanExecute guard, so it stays enabled while an editor
        // is open.
        this.RemoveVendorCommand = new(RemoveVendorAction);
    }

    /// <summary>
    /// parameter is either a factory id string or a row. A row with no id is matched by both names, so
    /// two rows with the same names resolve to the first one.
    /// </summary>
    private async void RemoveVendorAction(object parameter)
    {
        var isDelete = await Shell.Current.DisplayAlert("", "Are you sure to delete this item?", "Yes", "No");
        if (isDelete)
        {
            SelVendorListM removeItem = null;
            if (parameter is string)
            {
                // A string parameter is taken as a FactoryID and matched exactly.
                removeItem = this.SelList.FirstOrDefault(c => c.FactoryID == parameter as string);
            }
            else if (parameter is SelVendorListM vendor)
            {
                var factoryId = vendor.FactoryID;

                if (!string.IsNullOrEmpty(factoryId))
                {
                    removeItem = this.SelList.FirstOrDefault(c => c.FactoryID == vendor.FactoryID);
                }
                else
                {
                    removeItem = this.SelList.FirstOrDefault(c => c.FactoryName == vendor.FactoryName && c.FactoryName_En == vendor.FactoryName_En);
                }
            }

            if (removeItem is not null)
            {
                // Unlike the row matching above, the delete request always uses the matched row's
                // FactoryID.
                var result = await _iUserService.DeleteInspFactory(removeItem.FactoryID, CancellationTokenSource.Token);
                if (result is null)
                {
                    await ShowHelper.Tips("Data is empty");
                    return;
                }
                // Outcomes are handled in order. A null result shows a tip. A failure with
                // ErrorLevel.None returns silently. A failure with a message shows that message,
                // and any other failure shows a generic tip. Only success reaches the reload.
                if (!result.Ok && result.ErrorLevel == ErrorLevel.None)
                {
                    return;
                }

                if (!result.Ok && !string.IsNullOrWhiteSpace(result.Msg))
                {
                    await ShowHelper.Tips(result.Msg);
                    return;
                }

                if (!result.Ok && string.IsNullOrWhiteSpace(result.Msg))
                {
                    await ShowHelper.Tips("Delete failed");
                    return;
                }

                // Resets the page counter and empties the list before Init refills it, so rows are
                // not appended to the stale list.
                this._indexs = 1;
                this.SelList.Clear();
                await Init();
            }
        }
    }

    public override async Task<HttpResultBase> GetListData()
    {
        // A null keyword is sent as an empty string. Indexs selects the page.
        return await _iUserService.GetFactoryPage(new GetFactoryPageInput()
        {
            KeyWord = this.SearchKeywords ?? "",
            IsForOrder=1
        }, null, Indexs);
    }

    public override Func<Factory, SelVendorListM> MapData()
    {
        return item =>
        {
            // Sorts primary contacts (IsPrimary == 1) first. OrderBy is stable, so contacts within
            // each group keep their order. Example: [B(0), A(1), C(0)] becomes [A, B, C].
            var consNew = item.Contacts.OrderBy(s => s.IsPrimary == 1 ? 1 : 2).ToList();

            // LocationName joins the location and country with ", ", or is the country alone when
            // the location is blank. Example: "X" and "Y" give "X, Y".
            var citem = new SelVendorListM
            {
                FactoryID = item.FactoryID.ToString(),
                FactoryName_En = item.FactoryName_En,
                CountryId=item.CountryID.ToString(),
                Country_En = item.CountryName,
                LocationId = item.LocationID,
                FullLocationId = item.Location?.FullLocationID,
                FactoryName = item.FactoryName,
                LocationName = (string.IsNullOrWhiteSpace(item.LocationName) ? "" : item.LocationName + ", ") + item.CountryName,
                Address_En = item.Address_En,
                Website = item.Website,
                CanEdit = item.CanEdit,
                IsMoreOther = false
            };

            // The English address falls back to the local address when the English one is empty.
            if (string.IsNullOrEmpty(citem.Address_En))
            {
                if (!string.IsNullOrEmpty(item.Address))
                {
                    citem.Address_En = item.Address;
                }
            }
            if (consNew.Any())
            {
                citem.ConEnglishName = consNew[0].EnglishName;
                citem.ConTel = consNew[0].Tel;
                citem.ConMobile = consNew[0].Mobile;
                citem.ConEmail = consNew[0].Email;
                citem.ConId = consNew[0].ContactId;
            }

            // Only the first two sorted contacts are kept, as the main and "other" contact. Any
            // further contacts are dropped from the row.
            if (consNew.Count > 1)
            {
                citem.IsMoreOther = true;
                citem.ConOtherEnglishName = consNew[1].EnglishName;
                citem.ConOtherTel = consNew[1].Tel;
                citem.ConOtherMobile = consNew[1].Mobile;
                citem.ConOtherEmail = consNew[1].Email;
                citem.ConOtherId = consNew[1].ContactId;
            }
            return citem;
        };
    }

    /// <summary>
    /// Disables add and edit before opening. GetData is a deferred lookup, so the row is found in
    /// SelList when the editor calls it, not now.
    /// </summary>
    private async void EditVendorAction(object parameter)
    {
        PopupLoading = true;
        AddVendorCommand.ChangeCanExecute();
        EditVendorCommand.ChangeCanExecute();
        var editVendorViewModel = serviceProvider.GetRequiredService<EditVendorViewModel>();
        // The lambda matches the same way as RemoveVendorAction. For a parameter of any other
        // type, GetData is not set here.
        if (parameter is string)
        {
            editVendorViewModel.GetData = () =>
            {
                return this.SelList.FirstOrDefault(c => c.FactoryID == parameter as string);
            };
        }
        else if (parameter is SelVendorListM vendor)
        {
            var factoryId = vendor.FactoryID;

            if (!string.IsNullOrEmpty(factoryId))
            {
                editVendorViewModel.GetData = () =>
                {
                    return this.SelList.FirstOrDefault(c => c.FactoryID == vendor.FactoryID);
                };
            }
            else
            {
                editVendorViewModel.GetData = () =>
                {
                    return this.SelList.FirstOrDefault(c => c.FactoryName == vendor.FactoryName && c.FactoryName_En == vendor.FactoryName_En);
                };
            }
        }
        await _AddOrEditVendor(editVendorViewModel);
    }
    private async void AddVendorAction(object parameter)
    {
        PopupLoading = true;
        AddVendorCommand.ChangeCanExecute();
        EditVendorCommand.ChangeCanExecute();
        var editVendorViewModel = serviceProvider.GetRequiredService<EditVendorViewModel>();
        await _AddOrEditVendor(editVendorViewModel);
    }


    /// <summary>
    /// Subscribes to the editor's finish event, then awaits ShowPopupAsync. The continuation runs
    /// once the popup has closed, by save or dismissal. The async lambda makes ContinueWith return
    /// Task&lt;Task&gt;, and only the outer task is awaited.
    /// </summary>
    private async Task _AddOrEditVendor(EditVendorViewModel editVendorViewModel)
    {
        this.editVendorView = new EditVendorView(editVendorViewModel);
        (editVendorView.BindingContext as EditVendorViewModel).OnFinishedEdit += EditVendorViewModel_OnFinishedChooise;
        await navigationService.ShowPopupAsync(editVendorView).ContinueWith(async e =>
        {
            // Removes the handler and clears the field so the next open starts fresh. After a save
            // the handler is already gone, and removing an absent handler has no effect.
            if (this.editVendorView is not null)
            {
                (this.editVendorView.BindingContext as EditVendorViewModel).OnFinishedEdit -= EditVendorViewModel_OnFinishedChooise;
                this.editVendorView = null;
            }

            // The continuation may run off the UI thread, so command state is restored on the main
            // thread.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                PopupLoading = false;
                AddVendorCommand.ChangeCanExecute();
                EditVendorCommand.ChangeCanExecute();
            });

        });
    }

    async void EditVendorViewModel_OnFinishedChooise(object sender, SelVendorListM args)
    {
        // Rows are matched by FactoryID. When none matches, IndexOf(null) gives -1 and the edited
        // row is inserted at the top. Otherwise it replaces the row in place.
        int nowIndex = this.SelList.IndexOf(this.SelList.FirstOrDefault(c => c.FactoryID == args.FactoryID));
        if (nowIndex == -1)
        {
            this.SelList.Insert(0, args);
        }
        else
        {
            this.SelList[nowIndex] = args;
        }

        // Fields that can't be parsed get sentinels. FactoryId becomes null unless it is a GUID. A
        // CountryId of "86" becomes 86, while "abc" or null becomes -1. City and Province become
        // "-1". FactoryName falls back to the English name, then to "".
        var factoryInput = new SetInspFactoryInput()
        {
            FactoryId = !ValidataionHelper.IsGuid(args.FactoryID) ? null : new Guid(args.FactoryID),
            FactoryName = args.FactoryName ?? args.FactoryName_En ?? "",
            FactoryNameEn = args.FactoryName_En??"",
            CountryId = args.CountryId!=null && ValidataionHelper.IsInt(args.CountryId)?Convert.ToInt32(args.CountryId): -1,
            Address = args.Address_En ?? "",
            City = args.CityId != null && ValidataionHelper.IsInt(args.CityId) ? args.CityId.ToString() : "-1",
            Province = args.ProvinceId != null && ValidataionHelper.IsInt(args.ProvinceId) ? args.ProvinceId.ToString() : "-1",
            Website = args.Website ?? "",
            Contacts = new List<SetContactInput>()
            {
                new SetContactInput()
                {
                    // The first contact is always sent as primary, even when all its fields are
                    // empty.
                    ContactId= args.ConId,
                    ContactName = args.ConEnglishName,
                    Mobile = args.ConMobile,
                    Tel = args.ConTel,
                    Email = args.ConEmail,
                    IsPrimary = 1
                }
            }
        };

        // A second, non-primary contact is sent only when the row has one and it has a non-empty
        // name.
        if(args.IsMoreOther && !string.IsNullOrEmpty( args.ConOtherEnglishName))
        {
            factoryInput.Contacts.Add(new SetContactInput()
            {
                ContactId = args.ConOtherId,
                ContactName = args.ConOtherEnglishName,
                Mobile = args.ConOtherMobile,
                Tel = args.ConOtherTel,
                Email = args.ConOtherEmail,
                IsPrimary = 0
            });
        }

        var data = await _iUserService.SetInspFactory(factoryInput, CancellationTokenSource.Token);
        if (data is null)
        {
            await ShowHelper.Tips("Data is empty");
            return;
        }
        // Same outcome order as delete. On any failure the editor stays open and the handler stays
        // subscribed, so the user can fix the data and save again.
        if (!data.Ok && data.ErrorLevel == ErrorLevel.None)
        {
            return;
        }

        if (!data.Ok && !string.IsNullOrWhiteSpace(data.Msg))
        {
            await ShowHelper.Tips(data.Msg);
            return;
        }

        if (!data.Ok && string.IsNullOrWhiteSpace(data.Msg))
        {
            await ShowHelper.Tips("Save failed");
            return;
        }

        (sender as EditVendorViewModel).OnFinishedEdit -= EditVendorViewModel_OnFinishedChooise;
        await navigationService.HidePopupAsync(this.editVendorView);
        this._indexs = 1;
        this.SelList.Clear();
        await Init();
    }

    public async Task CloseAllPopup()
    {
        await navigationService.HidePopupAsync(this.editVendorView);
    }

    /// <summary>
    /// CommunityToolkit.Mvvm generates SelectionChangedCommand from this method. An item that is
    /// not a row sets the selection to null.
    /// </summary>
    [RelayCommand]
    private void SelectionChanged(object item)
    {
        SelectedSelItem = item as SelVendorListM;
    }
}
