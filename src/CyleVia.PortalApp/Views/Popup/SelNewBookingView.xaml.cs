/*
 * Popup page with no view model that tells a subscriber which booking mode the user tapped,
 * passing the choice as a string, and closes itself through a button.
 */
using CyleVia.PortalApp.Views.Base;
using CyleVia.PortalApp.ViewModels;
using CyleVia.PortalApp.ViewModels.Popup;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.Graphics;

namespace CyleVia.PortalApp.Views.Popup;

public partial class SelNewBookingView : PopupContentPageBase
{
    public event EventHandler<string>? OnFinishedChooise;
    public SelNewBookingView() : base(null)
    {
        InitializeComponent();
    }

    private async void Button_Clicked(object sender, EventArgs e)
    {
        await CloseAsync();
    }

    /// <summary>
    /// Raising the event does not close the popup, because only Button_Clicked calls CloseAsync in
    /// this class.
    /// </summary>
    private void LogIn_Book_OnTapped(object sender, EventArgs e)
    {
        OnFinishedChooise?.Invoke(this,"LogIn_Book");
    }

    private void Guest_Booking_OnTapped(object sender, EventArgs e)
    {
        OnFinishedChooise?.Invoke(this,"Guest_Booking");
    }
}
