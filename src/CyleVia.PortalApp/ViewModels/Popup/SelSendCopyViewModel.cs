/*
 * Manages a popup list of contact emails that receive copies, with adding, editing and deleting.
 * Contacts are fetched through IUserService and mapped to PickerM rows holding the contact id and
 * email. Adding or editing opens an EditContactView popup. When its view model reports a finished
 * edit, the entry is saved through SetContactEmail, and on success the popup is hidden and the
 * list reloaded. Deleting asks for confirmation first and reloads the same way. PopupLoading keeps
 * a second edit popup from opening while one is showing.
 */
using CommunityToolkit.Maui.Views;
using Microsoft.Extensions.DependencyInjection;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Models.Users;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.User;
using CyleVia.PortalApp.ViewModels.Base;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.Views.Popup;

namespace CyleVia.PortalApp.ViewModels.Popup
{
    public class SelSendCopyViewModel : ListPopupViewModelBase<PickerM, UserContactList>,IPopupContainerViewModelBase
    {
        private readonly IUserService _iUserService;
        private readonly INavigationService navigationService;
        private readonly IServiceProvider serviceProvider;

        public SelSendCopyViewModel(IUserService iUserService, INavigationService navigationService, IServiceProvider serviceProvider, ISettingService settingService, IIdentityService identityService) : base(navigationService, settingService, identityService)
        {
            _iUserService = iUserService;
            this.navigationService = navigationService;
            this.serviceProvider = serviceProvider;
            // The add command is disabled while PopupLoading is true. PopupLoading raises no
            // change notification, so each change to it is followed by ChangeCanExecute.
            AddSendCopyCommand = new Command<string>(AddSendCopyAction,c=>!PopupLoading);
            RemoveSendCopyCommand = new Command<string>(RemoveSendCopyAction);
        }
        public override async Task<HttpResultBase> GetListData()
        {
            return await _iUserService.GetContactEmail();
        }

        /// <summary>
        /// Each contact becomes a PickerM whose Id is the ContactID and whose Value is the email.
        /// The add, edit and delete paths all match rows by this Id.
        /// </summary>
        public override Func<UserContactList, PickerM> MapData()
        {
            return new Func<UserContactList, PickerM>(item =>
            {
                return new PickerM() { Id = item.ContactID, Value = item.Email };
            });
        }

        /// <summary>
        /// After confirmation, a non-string parameter or an id not found in SelList does nothing.
        /// </summary>
        private  async void RemoveSendCopyAction(object parameter)
        {
            var confirm = await Shell.Current.DisplayAlert("", "Are you sure to delete this item?", "Yes", "No");
            if (confirm)
            {
                PickerM model = null;
                if (parameter is string id)
                {
                    model = SelList.FirstOrDefault(c => c.Id == id);
                }
                if (model != null)
                {
                    var res = await _iUserService.DeleteContactEmail(model.Id);
                    if (res == null)
                    {
                        await ShowHelper.Tips("Data is empty");
                        return;
                    }
                    // A failed result with ErrorLevel.None returns silently. Other failures show
                    // the server message, or "Delete failed" when the message is blank. Only a
                    // successful result reaches the reload.
                    if (!res.Ok&&res.ErrorLevel == ErrorLevel.None)
                    {
                        return;
                    }

                    if (!res.Ok && !string.IsNullOrWhiteSpace(res.Msg))
                    {
                        await ShowHelper.Tips(res.Msg);
                        return;
                    }
                    if (!res.Ok && string.IsNullOrWhiteSpace(res.Msg))
                    {
                        await ShowHelper.Tips("Delete failed");
                        return;
                    }
                    // To reload, _indexs goes back to 1 and SelList is emptied, so Init starts
                    // from an empty list.
                    _indexs = 1;
                    SelList.Clear();
                    await Init();
                }
            }
        }

        private async void AddSendCopyAction(object parameter)
        {
            PopupLoading = true;
            AddSendCopyCommand.ChangeCanExecute();
            var viewModel = serviceProvider.GetRequiredService<EditContactViewModel>();
            // A string parameter edits that row and passes on its email and id. Any other
            // parameter opens a blank entry with an empty id, which the finish handler treats as
            // new unless some row has an empty Id.
            if (parameter is string id)
            {
                var currentText = SelList.FirstOrDefault(c => c.Id == id);
                viewModel.GetData = () => { return new TextM() { Content = currentText != null ? currentText.Value : "", Title = "Send Copy To", Id = currentText.Id }; };
            }
            else
            {
                viewModel.GetData = () => { return new TextM() { Content = "", Title = "Send Copy To", Id = string.Empty }; };
            }
            editContactView = new EditContactView(viewModel);
            (editContactView.BindingContext as EditContactViewModel).OnFinishedEdit += EditContactViewModel_OnFinishedChooise;
            
            // Runs once the popup task completes. It detaches the handler if the view is still
            // held and clears the field. The continuation may run off the UI thread, so
            // PopupLoading and the command state are reset through MainThread.
            await navigationService.ShowPopupAsync(editContactView).ContinueWith(async e =>
            {
                if (editContactView != null)
                {
                    (editContactView.BindingContext as EditContactViewModel).OnFinishedEdit -= EditContactViewModel_OnFinishedChooise;
                    editContactView = null;
                }
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    PopupLoading = false;
                    AddSendCopyCommand.ChangeCanExecute();
                });
            });
        }
        CommunityToolkit.Maui.Views.Popup editContactView;
        private async void EditContactViewModel_OnFinishedChooise(object sender, TextM args)
        {
            // The list changes before the save: an unknown Id inserts the entry at the top, and a
            // known Id replaces it in place. If the save then fails, this local change stays and
            // the popup stays open.
            var index = SelList.IndexOf(SelList.FirstOrDefault(c => c.Id == args.Id));
            PickerM model = new PickerM() { Id = args.Id, Value = args.Content };
            if (index == -1)
            {
                SelList.Insert(0, model);
            }
            else
            {
                SelList[index] = model;
            }
            // Only the email is sent, not the Id.
            var res = await _iUserService.SetContactEmail(new SetContactEmailInput() { Email =  model.Value}, CancellationTokenSource.Token);
            if (res == null)
            {
                await ShowHelper.Tips("Data is empty");
                return;
            }
            if (!res.Ok)
            {
                if (res.ErrorLevel == ErrorLevel.None)
                {
                    return;
                }
                await ShowHelper.Tips(res.Msg);
                return;
            }
            // Success also needs Data to be a GUID string; otherwise the user sees a tip and the
            // popup stays open.
            if (res.Data==null|| !ValidataionHelper.IsGuid(res.Data))
            {
                await ShowHelper.Tips("Data is empty");
                return;
            }
            (sender as EditContactViewModel).OnFinishedEdit -= EditContactViewModel_OnFinishedChooise;
            await navigationService.HidePopupAsync(editContactView);
            _indexs = 1;
            SelList.Clear();
            await Init();
           
        }

        /// <summary>
        /// Closes the edit popup held in editContactView. The field is null when no popup is open,
        /// because the close continuation clears it.
        /// </summary>
        public async Task CloseAllPopup()
        {
             await navigationService.HidePopupAsync(editContactView);
        }

        public Command<string> AddSendCopyCommand { get;set; }

        public Command<string> RemoveSendCopyCommand { get; set; }
        /// <summary>
        /// A plain auto-property. It is true from the start of AddSendCopyAction until the popup's
        /// close continuation resets it.
        /// </summary>
        public bool PopupLoading { get; set; }
    }
}
