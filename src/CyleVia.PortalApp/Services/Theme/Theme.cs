using Microsoft.Maui.Graphics;


namespace CyleVia.PortalApp.Services.Theme
{
    public class Theme : ITheme
    {
        /// <summary>
        /// No-op.
        /// </summary>
        public void SetStatusBarColor(Color color, bool darkStatusBarTint)
        {
            // This is here solely so projects that don't have Android implementations don't need to change anything.
        }
    }
}
