/*
 * Abstract base for popup pickers that show a paged, searchable list of T items built from service
 * data of type TData. Subclasses supply GetListData to fetch an HttpResultBase and MapData to turn
 * each TData into a T. Init fetches and normalizes one page and appends it to SelList; any change
 * to Indexs reloads, and SearchCommand or cleared SearchKeywords restart at page 1. A result is
 * either an HttpPageResult<TData> already paged by the server or an HttpResult<List<TData>> that
 * is filtered and sliced locally. Picking an item raises OnFinishedChooise and clears the
 * selection.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CyleVia.PortalApp.Core.ViewModels;
using CyleVia.PortalApp.Helpers;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Base;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.ViewModels.Popup;

public abstract partial class ListPopupViewModelBase<T, TData> : PopupViewModelBase, ISearchViewModel
{
    /// <summary>
    /// One-based page number; a change through the property triggers Init, so resets write the
    /// field to avoid an extra load.
    /// </summary>
    [ObservableProperty]
    public int _indexs = 1;

    [ObservableProperty]
    public int _size = 20;

    /// <summary>
    /// The last fetched result is kept so that clearing the keywords can re-slice local data
    /// without fetching again.
    /// </summary>
    private HttpResultBase _selListModel;

    [ObservableProperty]
    private T _selectedSelItem;

    [ObservableProperty]
    private ObservableCollection<T> _selList = [];

    [ObservableProperty]
    private string _searchKeywords;

    /// <summary>
    /// Total page count computed by Init; UpdatePage compares it against Indexs.
    /// </summary>
    public double IndexCount = 0;


    public event EventHandler<T> OnFinishedChooise;
    public Command SearchCommand { get; set; }

    public Command<string> SelectionChangedCommand { get; set; }

    public ListPopupViewModelBase(INavigationService navigationService, AppEnvironment.ISettingService settingService, IIdentityService identityService) : base(navigationService, settingService, identityService)
    {
        SearchCommand = new Command(SearchAction);
        PropertyChanged += ListPopupViewModelBase_PropertyChangedAsync;
    }

    [RelayCommand]
    public virtual void UpdatePage()
    {
        // No page advance while a load is running; with IndexCount 3 and Indexs 3 nothing happens
        // either.
        if (Loading)
        {
            return;
        }
        if (IndexCount > Indexs)
        {
            Indexs++;
        }
    }

    public virtual async void SearchAction(object parameter)
    {
        // The field is set directly, so Init runs once here and not also from the Indexs handler.
        _indexs = 1;
        SelList.Clear();
        await Init();
    }

    public virtual async Task Init()
    {
        if (SelList == null)
        {
            return;
        }
        Loading = true;
        await Task.Delay(300);

        // ContinueWith without options runs whether the task completed or faulted, so Loading is
        // always reset.
        await Task.Run(async () =>
        {
            _selListModel = await GetListData();
            var data = await NormalizeData(_selListModel);
            if (data.Data != null)
            {
                // The bound list is changed on the main thread only, in one hop for the page.
                await MainThread.InvokeOnMainThreadAsync(() =>
                {
                    foreach (var item in data.Data)
                    {
                        SelList.Add(item);
                    }
                });
                // For 45 records and Size 20 this gives ceil(2.25) = 3 pages.
                IndexCount = Convert.ToInt32(Math.Ceiling(data.count / Convert.ToDouble(Size)));
            }
        }).ContinueWith((e) =>
        {
            Loading = false;
        });
    }

    public abstract Task<HttpResultBase> GetListData();
    public abstract Func<TData, T> MapData();

    /// <summary>
    /// The null check comes last, but the earlier checks guard against null themselves; a failure
    /// with ErrorLevel None is dropped without any tip.
    /// </summary>
    public virtual async Task<(IEnumerable<T> Data, int count)> NormalizeData(HttpResultBase selListModel)
    {

        if (selListModel != null && !selListModel.Ok && selListModel.ErrorLevel == ErrorLevel.None)
        {
            return (null, 0);
        }

        if (selListModel != null && !selListModel.Ok && !string.IsNullOrWhiteSpace(selListModel.Msg))
        {
            await ShowHelper.Tips(selListModel.Msg);
            return (null, 0);
        }

        if (selListModel == null)
        {
            await ShowHelper.Tips("Data is empty");
            return (null, 0);
        }
        return await HandleData(selListModel);

    }

    private async Task<(IEnumerable<T> Data, int count)> HandleData(HttpResultBase selListModel)
    {
        if (IsPagenation(selListModel))
        {
            var result = selListModel as HttpPageResult<TData>;
            if (result.Data == null || result.Data.Result == null)
            {
                await ShowHelper.Tips("Data is empty");
                return (null, 0);
            }
            var pageResult = new List<TData>();
            pageResult = new List<TData>(result.Data.Result);
            // The server has already paged the data, so the whole page is mapped and RecordCount
            // gives the total.
            return (pageResult.Select(MapData()), result.Data.RecordCount);

        }
        else if (selListModel is HttpResult<List<TData>>)
        {
            var result = selListModel as HttpResult<List<TData>>;
            if (result.Data == null)
            {
                await ShowHelper.Tips("Data is empty");
                return (null, 0);
            }
            var pageResult = new List<TData>();
            pageResult = new List<TData>(result.Data);
            // The keyword filter applies only when T is PickerM or one of its base types, and it
            // matches Value case-insensitively under the current culture.
            var list = typeof(T).IsAssignableFrom(typeof(PickerM)) && !string.IsNullOrWhiteSpace(SearchKeywords)
                 ? pageResult.Select(MapData()).Where(s => (s as PickerM).Value.Contains(SearchKeywords, StringComparison.CurrentCultureIgnoreCase))
                 : pageResult.Select(MapData());
            // With Indexs 2 and Size 20 this takes items 21 to 40; the returned count is the
            // filtered total, so the page count follows the filter.
            var data = list.Skip((Indexs - 1) * Size).Take(Size).ToList();
            return (data, list.Count());
        }
        return (null, 0);
    }

    private bool IsPagenation(HttpResultBase selListModel)
    {
        return selListModel is HttpPageResult<TData>;
    }

    public virtual async void ListPopupViewModelBase_PropertyChangedAsync(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "SelectedSelItem")
        {
            if (SelectedSelItem != null)
            {
                // Resetting to default lets the same item be picked again; the nested change event
                // stops at the null check.
                OnFinishedChooise?.Invoke(this, SelectedSelItem);
                SelectedSelItem = default;
            }
        }
        else if (e.PropertyName == "SearchKeywords")
        {
            // Typing does not search by itself; only emptying the keywords reloads, and a new
            // search goes through SearchCommand.
            if (string.IsNullOrEmpty(SearchKeywords))
            {

                _indexs = 1;
                SelList.Clear();
                // Paged data is fetched again from the service, while local data is re-sliced from
                // the stored result at page 1.
                if (IsPagenation(_selListModel))
                {
                    await Init();
                }
                else
                {
                    ///普通数据处理
                    var data = await HandleData(_selListModel);
                    if (data.Data != null)
                    {
                        foreach (var item in data.Data)
                        {
                            SelList.Add(item);
                        }
                    }
                }
            }
        }
        else if (e.PropertyName == "Indexs")
        {
            // A value of -1 is skipped and does not load.
            if (Indexs == -1)
            {
                return;
            }

            await Init();
        }

    }
}
