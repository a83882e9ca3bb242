/*
 * Shows short messages on screen with CommunityToolkit.Maui: a long toast, or a dark grey snackbar
 * with a Close button that stays up for ten seconds. Both methods move the display onto the main
 * thread, so they can be called from any thread.
 */
using System.Threading.Tasks;
using CommunityToolkit.Maui.Alerts;
using CommunityToolkit.Maui.Core;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Graphics;


namespace CyleVia.PortalApp.Helpers
{
    public class ShowHelper 
    {
        /// <summary>
        /// 显示的Toast
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static async Task Tips(string text)
        {
            var cancellationTokenSource = new CancellationTokenSource();
            var duration = ToastDuration.Long;

            //参数 toast 持续时间 ，字体大小 
            var toast = Toast.Make(text, duration, 14);
            // Show runs inside InvokeOnMainThreadAsync because UI elements must be shown from the
            // main thread.
            await MainThread.InvokeOnMainThreadAsync(async () =>
            {
                await toast.Show(cancellationTokenSource.Token);
            });

        }

        /// <summary>
        /// Shows an error snackbar. The null action means pressing Close only dismisses it, and the
        /// token source is never cancelled here, so it stays for the full ten seconds unless
        /// closed.
        /// </summary>
        public static async Task ErrorTipsCanClose(string text)
        {
            var cancellationTokenSource = new CancellationTokenSource();

            CommunityToolkit.Maui.Core.SnackbarOptions snackbarOptions = new SnackbarOptions
            {
                BackgroundColor = Colors.DarkGray,
                TextColor = Colors.White,
                ActionButtonTextColor = Colors.White,
                CornerRadius = new CornerRadius(30),
                Font = Microsoft.Maui.Font.SystemFontOfSize(10),
                ActionButtonFont = Microsoft.Maui.Font.SystemFontOfSize(10),
                CharacterSpacing = 0.5
            };

            TimeSpan timespan = TimeSpan.FromSeconds(10);
              var snackbar = Snackbar.Make(text,
                    null!,
                    "Close",
                    timespan,
                    snackbarOptions);

              await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await snackbar.Show(cancellationTokenSource.Token);
                });
        }

    }
}
