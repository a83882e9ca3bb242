/*
 * Requires a readable and writable popup size, typed through the alias for MAUI's Graphics Size.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using System.Linq.Expressions;
using CyleVia.PortalApp.Services.AppEnvironment;
using Size = Microsoft.Maui.Graphics.Size;

namespace CyleVia.PortalApp.ViewModels.Base
{
    public interface IPopupViewModelBase
    {
        Size PopupSize { get; set; }

    }
}
