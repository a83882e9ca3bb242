/*
 * Drives a paged, searchable popup list of vendor factories and the add, edit and delete actions
 * on it. GetListData fetches one page, and MapData turns each Factory into a SelVendorListM row.
 * Add and edit open an EditVendorView popup whose view model raises OnFinishedEdit. The handler
 * updates SelList and saves the vendor through the user service; on success it closes the popup
 * and reloads from the first page. Delete asks for confirmation, removes the vendor on the server
 * and reloads the same way. PopupLoading, together with manual ChangeCanExecute calls, keeps add
 * and edit disabled while a popup is open.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel.Design.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models;
using CyleVia.PortalApp.Models.Users;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.User;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.ViewModels.Popup;
using CyleVia.PortalApp.Views.Popup;

namespace CyleVia.PortalApp.ViewModels.Users
{
    public class VendorViewModel : ListPopupViewModelBase<SelVendorListM, Factory>, IPopupContainerViewModelBase
    {
        private readonly IUserService _iUserService;
        private readonly INavigationService navigationService;
        private readonly IServiceProvider serviceProvider;

        /// <summary>
        /// Holds the popup currently shown, or null once its display task has completed;
        /// CloseAllPopup and a successful save hide it through this field.
        /// </summary>
        private CommunityToolkit.Maui.Views.Popup editVendorView;



        public VendorViewModel(
            IUserService iUserService,
            INavigationService navigationService,
            IServiceProvider serviceProvider,
            ISettingService settingService,
            IIdentityService identityService) : base(
                        navigationService,
                        settingService,
                        identityService)
        {
            _iUserService = iUserService;
            this.navigationService = navigationService;
            this.serviceProvider = serviceProvider;
            // The server pages vendors by 15 (UserService.GetFactoryPage).
            Size = 15;
            // Add and edit are disabled while PopupLoading is set. PopupLoading raises no change
            // notification, so every change to it is followed by explicit ChangeCanExecute calls.
            // Remove has no such guard.
            AddVendorCommand = new Command(AddVendorAction, canExecute: (o) => { return !PopupLoading; });
            EditVendorCommand = new Command<object>(EditVendorAction, canExecute: (o) => { return !PopupLoading; });
            RemoveVendorCommand = new Command<object>(RemoveVendorAction);
        }



        public override async Task<HttpResultBase> GetListData()
        {
            // A null SearchKeywords is sent as an empty string, IsForOrder is always 1, and Indexs
            // picks the page.
            var res = await _iUserService.GetFactoryPage(new GetFactoryPageInput()
            {
                KeyWord = this.SearchKeywords ?? "",
                IsForOrder = 1,
            }, index: Indexs);
            return res;

        }


        public override Func<Factory, SelVendorListM> MapData()
        {

            return new Func<Factory, SelVendorListM>(item =>
            {

                // Key 1 for primary contacts and 2 for the rest puts primaries first, and OrderBy
                // keeps the original order within each group. Contacts [A, B(primary), C] become
                // [B, A, C]: B fills the Con fields, A fills the ConOther fields, and C is not
                // shown.
                var contacts = item.Contacts.OrderBy(s => s.IsPrimary == 1 ? 1 : 2).ToList();
                // LocationName joins location and country with a comma: "Lyon" and "France" give
                // "Lyon, France", and a blank location gives just "France".
                var vm = new SelVendorListM()
                {
                    FactoryID = item.FactoryID.ToString(),
                    FactoryName_En = item.FactoryName_En,
                    CountryId = item.CountryID.ToString(),
                    Country_En = item.CountryName,
                    LocationId = item.LocationID,
                    FullLocationId = item.Location?.FullLocationID,
                    FactoryName = item.FactoryName,
                    LocationName = (string.IsNullOrWhiteSpace(item.LocationName) ? "" : item.LocationName + ", ") + item.CountryName,
                    Address_En = item.Address_En,
                    Website = item.Website,
                    CanEdit = item.CanEdit,
                    IsMoreOther = false,
                };

                // An empty English address falls back to the item's Address.
                if (string.IsNullOrEmpty(vm.Address_En) && !string.IsNullOrEmpty(item.Address))
                {
                    vm.Address_En = item.Address;
                }

                if (contacts.Any())
                {
                    vm.ConEnglishName = contacts[0].EnglishName;
                    vm.ConTel = contacts[0].Tel;
                    vm.ConMobile = contacts[0].Mobile;
                    vm.ConEmail = contacts[0].Email;
                    vm.ConId = contacts[0].ContactId;
                }

                // IsMoreOther is true only when a second contact exists; on save it decides
                // whether that contact is sent back.
                if (contacts.Count() > 1)
                {
                    vm.IsMoreOther = true;
                    vm.ConOtherEnglishName = contacts[1].EnglishName;
                    vm.ConOtherTel = contacts[1].Tel;
                    vm.ConOtherMobile = contacts[1].Mobile;
                    vm.ConOtherEmail = contacts[1].Email;
                    vm.ConOtherId = contacts[1].ContactId;
                }




                return vm;
            });
        }


        private async void EditVendorAction(object obj)
        {
            PopupLoading = true;
            AddVendorCommand.ChangeCanExecute();
            EditVendorCommand.ChangeCanExecute();

            var editVendorViewModel = serviceProvider.GetRequiredService<EditVendorViewModel>();
            // GetData is a lambda, so the row is looked up in SelList when the edit view model
            // calls it, not now. A string argument is taken as a FactoryID, and a row without an
            // ID is matched by both names. Any other argument leaves GetData unset, as in the add
            // path.
            if (obj is string)
            {
                editVendorViewModel.GetData = () => { return SelList.FirstOrDefault(c => c.FactoryID == obj as string); };
            }
            else if (obj is SelVendorListM)
            {
                var id = (obj as SelVendorListM).FactoryID;
                if (!string.IsNullOrEmpty(id))
                {
                    editVendorViewModel.GetData = () => { return SelList.FirstOrDefault(c => c.FactoryID == (obj as SelVendorListM).FactoryID); };
                }
                else
                {
                    editVendorViewModel.GetData = () => { return SelList.FirstOrDefault(c => c.FactoryName == (obj as SelVendorListM).FactoryName && c.FactoryName_En == (obj as SelVendorListM).FactoryName_En); };
                }
            }
            await _AddOrEditVendor(editVendorViewModel);
        }

        /// <summary>
        /// Same flow as editing, except that GetData is never set on the new EditVendorViewModel.
        /// </summary>
        private async void AddVendorAction(object obj)
        {
            PopupLoading = true;
            AddVendorCommand.ChangeCanExecute();
            EditVendorCommand.ChangeCanExecute();

            var vm = serviceProvider.GetRequiredService<EditVendorViewModel>();
            await _AddOrEditVendor(vm);
        }

        private async Task _AddOrEditVendor(EditVendorViewModel editVendorViewModel)
        {
            // The handler is attached before the popup is shown, so a save made inside the popup
            // reaches EditVendorViewModel_OnFinishedChooise.
            editVendorView = new EditVendorView(editVendorViewModel);
            (editVendorView.BindingContext as EditVendorViewModel).OnFinishedEdit += EditVendorViewModel_OnFinishedChooise;

            // The continuation runs once the popup's display task completes. It detaches the
            // handler and clears editVendorView, then re-enables add and edit on the main thread,
            // because the continuation itself may run on a thread-pool thread.
            await navigationService.ShowPopupAsync(editVendorView).ContinueWith(async e =>
            {

                if (editVendorView != null)
                {
                    (editVendorView.BindingContext as EditVendorViewModel).OnFinishedEdit -= EditVendorViewModel_OnFinishedChooise;
                    editVendorView = null;
                }
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    PopupLoading = false;
                    AddVendorCommand.ChangeCanExecute();
                    EditVendorCommand.ChangeCanExecute();
                });
            });



        }

        /// <summary>
        /// Runs as async void from the popup's finish event. SelList is changed before the server
        /// call, so the shown row changes even if the save then fails.
        /// </summary>
        private async void EditVendorViewModel_OnFinishedChooise(object sender, SelVendorListM args)
        {

            // When no row has this FactoryID, FirstOrDefault returns null and IndexOf(null) gives
            // -1, so the vendor is inserted at the top instead of replacing a row.
            int index = SelList.IndexOf(SelList.FirstOrDefault(c => c.FactoryID == args.FactoryID)!);
            if (index == -1)
            {
                SelList.Insert(0, args);
            }
            else
            {
                SelList[index] = args;
            }

            // Missing or non-numeric values are sent as sentinels: FactoryId becomes null when the
            // ID is not a GUID, CountryId becomes -1, and City and Province become "-1".
            // FactoryName falls back to the English name and then to an empty string.
            var input = new SetInspFactoryInput()
            {
                FactoryId = !ValidataionHelper.IsGuid(args.FactoryID) ? null : new Guid(args.FactoryID),
                FactoryName = args.FactoryName ?? args.FactoryName_En ?? "",
                FactoryNameEn = args.FactoryName_En ?? "",
                CountryId = args.CountryId != null && ValidataionHelper.IsInt(args.CountryId) ? Convert.ToInt32(args.CountryId) : -1,
                Address = args.Address_En ?? "",
                City = args.CityId != null && ValidataionHelper.IsInt(args.CityId) ? args.CityId.ToString() : "-1",
                Province = args.ProvinceId != null && ValidataionHelper.IsInt(args.ProvinceId) ? args.ProvinceId.ToString() : "-1",
                Website = args.Website ?? "",
                Contacts = new List<SetContactInput>()
            };
            // The first contact is always sent as primary, even when its fields are empty; the
            // second is added only when IsMoreOther is set and it has a name.
            input.Contacts.Add(new SetContactInput()
            {
                ContactId = args.ConId,
                ContactName = args.ConEnglishName,
                Mobile = args.ConMobile,
                Tel = args.ConTel,
                Email = args.ConEmail,
                IsPrimary = 1
            });
            if (args.IsMoreOther && !string.IsNullOrEmpty(args.ConOtherEnglishName))
            {
                input.Contacts.Add(new SetContactInput()
                {
                    ContactId = args.ConOtherId,
                    ContactName = args.ConOtherEnglishName,
                    Mobile = args.ConOtherMobile,
                    Tel = args.ConOtherTel,
                    Email = args.ConOtherEmail,
                    IsPrimary = 0
                });
            }
            var res = await _iUserService.SetInspFactory(input, CancellationTokenSource.Token);
            if (res == null)
            {
                await ShowHelper.Tips("Data is empty");
                return;
            }

            // Failures leave the popup open and the handler attached. ErrorLevel.None ends
            // quietly; otherwise the server message or a generic text is shown.
            if (!res.Ok && res.ErrorLevel == ErrorLevel.None)
            {
                return;
            }
            else if (!res.Ok && !string.IsNullOrWhiteSpace(res.Msg))
            {
                await ShowHelper.Tips(res.Msg);
                return;
            }
            else if (!res.Ok && string.IsNullOrWhiteSpace(res.Msg))
            {
                await ShowHelper.Tips("Save failed");
                return;
            }
            (sender as EditVendorViewModel).OnFinishedEdit -= EditVendorViewModel_OnFinishedChooise;
            // The handler is now detached, and the popup's continuation detaches it again, which
            // is a no-op. After hiding, the list restarts at page 1 and is reloaded through Init.
            await navigationService.HidePopupAsync(editVendorView);

            this._indexs = 1;
            SelList.Clear();
            await Init();
        }

        /// <summary>
        /// Finds the row the same way as EditVendorAction; when none matches, nothing is deleted
        /// and no message is shown.
        /// </summary>
        private async void RemoveVendorAction(object obj)
        {
            var confirmed = await Shell.Current.DisplayAlert("", $"Are you sure to delete this item?", "Yes", "No");
            if (confirmed)
            {
                SelVendorListM vendor = null;
                if (obj is string)
                {
                    vendor = SelList.FirstOrDefault(c => c.FactoryID == obj as string);
                }
                else if (obj is SelVendorListM)
                {
                    var id = (obj as SelVendorListM).FactoryID;
                    if (!string.IsNullOrEmpty(id))
                    {
                        vendor = SelList.FirstOrDefault(c => c.FactoryID == (obj as SelVendorListM).FactoryID);
                    }
                    else
                    {
                        vendor = SelList.FirstOrDefault(c => c.FactoryName == (obj as SelVendorListM).FactoryName && c.FactoryName_En == (obj as SelVendorListM).FactoryName_En);
                    }
                }

                if (vendor != null)
                {
                    // Deletes by FactoryID. A success clears SelList and reloads from page 1,
                    // while failures are reported the same way as a failed save.
                    var res = await _iUserService.DeleteInspFactory(vendor.FactoryID, CancellationTokenSource.Token);
                    if (res == null)
                    {
                        await ShowHelper.Tips("Data is empty");
                        return;
                    }

                    if (!res.Ok && res.ErrorLevel == ErrorLevel.None)
                    {
                        return;
                    }
                    else if (!res.Ok && !string.IsNullOrWhiteSpace(res.Msg))
                    {
                        await ShowHelper.Tips(res.Msg);
                        return;
                    }
                    else if (!res.Ok && string.IsNullOrWhiteSpace(res.Msg))
                    {
                        await ShowHelper.Tips("Delete failed");
                        return;
                    }

                    this._indexs = 1;
                    SelList.Clear();
                    await Init();
                }
            }
        }

        /// <summary>
        /// Hides whatever popup editVendorView holds at the time of the call.
        /// </summary>
        public async Task CloseAllPopup()
        {
            await navigationService.HidePopupAsync(editVendorView);
        }


        public Command AddVendorCommand { get; set; }
        public Command<object> RemoveVendorCommand { get; set; }

        public Command<object> EditVendorCommand { get; set; }

        /// <summary>
        /// Plain auto-property without change notification, which is why each place that sets it
        /// also calls ChangeCanExecute.
        /// </summary>
        public bool PopupLoading { get; set; }
    }
}
