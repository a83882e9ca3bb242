/*
 * Exposes a settable popup loading flag and an awaitable call meant to close all open popups.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Base;

namespace CyleVia.PortalApp.ViewModels
{
    public interface IPopupContainerViewModelBase
    {
        bool PopupLoading { get; set; }

        Task CloseAllPopup();
    }
}
