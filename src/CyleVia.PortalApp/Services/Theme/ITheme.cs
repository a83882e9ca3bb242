/*
 * Sets the status bar color, as a MAUI Color, and whether its tint should be dark.
 */
using Color = Microsoft.Maui.Graphics.Color;

namespace CyleVia.PortalApp.Services.Theme;

public interface ITheme
{
    void SetStatusBarColor(Color color, bool darkStatusBarTint);
}
