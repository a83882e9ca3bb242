using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Base;

namespace CyleVia.PortalApp.ViewModels.Popup;

/// <summary>
/// A popup that edits one item: Init takes it from GetData or GetDataAsync, Save validates and
/// normalizes it and hands it on through OnFinishedEdit; the caller closes the popup.
/// </summary>
public abstract partial class EditPopupViewModelBase<T> : PopupViewModelBase where T : class
{
    [ObservableProperty]
    private T _currentItem;

    public EditPopupViewModelBase(INavigationService navigationService, AppEnvironment.ISettingService settingService, IIdentityService identityService)
        : base(navigationService, settingService, identityService)
    {
        PropertyChanged += EditPopupViewModelBase_PropertyChanged;
    }

    public Func<T> GetData { get; set; }

    public Func<Task<T>> GetDataAsync { get; set; }

    public event EventHandler<T> OnFinishedEdit;

    public virtual async Task Init()
    {
        Loading = true;
        try
        {
            CurrentItem = GetData?.Invoke() ?? (GetDataAsync == null ? null : await GetDataAsync());
        }
        finally
        {
            Loading = false;
        }
    }

    public virtual Task<bool> Validate() => Task.FromResult(true);

    public virtual Task Normalize() => Task.CompletedTask;

    public virtual void EditPopupViewModelBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    public virtual void CurrentItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    /// <summary>
    /// A view model that follows its item attaches CurrentItem_PropertyChanged itself; the item it
    /// leaves is let go here.
    /// </summary>
    partial void OnCurrentItemChanged(T oldValue, T newValue)
    {
        if (oldValue is INotifyPropertyChanged oldItem)
        {
            oldItem.PropertyChanged -= CurrentItem_PropertyChanged;
        }
    }

    [RelayCommand]
    private async Task Save()
    {
        if (CurrentItem != null && await Validate())
        {
            await Normalize();
            OnFinishedEdit?.Invoke(this, CurrentItem);
        }
    }
}
