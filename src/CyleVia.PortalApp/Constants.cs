/*
 * Holds the static endpoint strings that the app builds its REST and picture URLs from.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;

namespace CyleVia.PortalApp
{
    public static class Constants
    {
        public static string LocalhostUrl = DeviceInfo.Platform == DevicePlatform.Android ? "10.1.213.237" : "10.1.213.237";
        public static string Scheme = "https";

        public static string Port = "5243";

        /// <summary>
        /// Static initializers run in textual order, so Scheme, LocalhostUrl and Port must stay
        /// above these templates; the doubled braces leave a literal {0} placeholder.
        /// </summary>
        public static string UserRestUrl = $"{Scheme}://{LocalhostUrl}:{Port}/api/user/{{0}}";
        public static string InspRestUrl = $"{Scheme}://{LocalhostUrl}:{Port}/api/insp/{{0}}";

        public static string PicUrl = "http://10.1.213.237:8089/";
	}
}
