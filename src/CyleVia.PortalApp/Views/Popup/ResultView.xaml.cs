/*
 * Shows a result popup that at first cannot be dismissed by tapping outside it. After opening, it
 * waits one second, fades the OK button to full opacity and then allows outside-tap dismissal; the
 * OK button closes it.
 */
using CommunityToolkit.Maui.Core;

using CyleVia.PortalApp.Views.Base;

namespace CyleVia.PortalApp.Views.Popup
{
    public partial class ResultView : PopupContentPageBase
    {
        public event EventHandler<string> OnFinishedChooise;

        public ResultView() : base(null)
        {
            InitializeComponent();
            CanBeDismissedByTappingOutsideOfPopup = false;

            Opened += ResultView_Opened;
        }

        private void ResultView_Opened(object sender, PopupOpenedEventArgs e)
        {
            Init();
        }

        public async void Init()
        {
            await Task.Delay(1000);
            // The ContinueWith callback may run off the UI thread, so the property change is sent
            // back to the main thread.
            await this.OkButton.FadeTo(1, 250).ContinueWith(c => MainThread.BeginInvokeOnMainThread(() =>
            {
                CanBeDismissedByTappingOutsideOfPopup = true;
            }));

        }
        private async void OkButton_Clicked(object sender, EventArgs e)
        {
           
            await CloseAsync();
        }
    }
}
