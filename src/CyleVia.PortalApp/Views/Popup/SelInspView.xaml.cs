/*
 * Popup page that receives its SelInspViewModel through the constructor, passes it to the base
 * page, and has the view model load its data only once the popup has opened.
 */
using CyleVia.PortalApp.Views.Base;
using CyleVia.PortalApp.ViewModels;
using CyleVia.PortalApp.ViewModels.Popup;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Graphics;
using VControl.Controls;

namespace CyleVia.PortalApp.Views.Popup;

public partial class SelInspView : PopupContentPageBase<SelInspViewModel>
{
    public event EventHandler<string>? OnFinishedChooise;
    public SelInspView(SelInspViewModel viewModel) : base(viewModel)
    {
        InitializeComponent();
    }

    SelInspViewModel _viewModel => BindingContext;

    /// <summary>
    /// Init runs on each open event rather than in the constructor, and this override waits for it.
    /// </summary>
    public override async void PopupBase_Opened(object? sender, PopupOpenedEventArgs e)
    {
        await _viewModel.Init();
    }
}
