namespace CyleVia.PortalApp.Core.Views;

public partial class ProductDetailSegmentView
{
    /// <summary>
    /// Fades the segment in once it is on screen; without a platform view there is nothing to
    /// animate.
    /// </summary>
    private async Task LoadView()
    {
        if (Handler == null)
        {
            return;
        }

        ProductDetailLayout.Opacity = 0;
        await ProductDetailLayout.FadeTo(1, 250, Easing.CubicIn);
    }
}
