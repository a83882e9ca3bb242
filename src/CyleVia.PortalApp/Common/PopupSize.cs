/*
 * Supplies popup dimensions as two fixed squares and two sizes proportional to the main display,
 * converted from pixels to device-independent units by dividing by the display density.
 */
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace CyleVia.PortalApp.Common
{
    static class PopupSize
    {
        public static Size Tiny => new Size { Width = 100, Height = 100 };

        public static Size Small => new Size { Width = 300, Height = 300 };

        /// <summary>
        /// Each read recomputes the size from the current display info; e.g. 1080 px wide at
        /// density 3 gives 360 units, so Width is 252.
        /// </summary>
        public static Size Medium => new Size
        {
            Width = 0.7 * (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density),
            Height = 0.6 * (DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density)
        };

        public static Size Large => new Size
        {
            Width = 0.9 * (DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density),
            Height = 0.8 * (DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density)
        };
    }
}
