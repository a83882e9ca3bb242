using CyleVia.PortalApp.Common;

namespace CyleVia.PortalApp.Behaviors;

/// <summary>
/// Lets a page that implements ITriggerPopupPage show its popup when it appears and dismiss it
/// when it disappears.
/// </summary>
public class TriggerPopupBehavior : Behavior<ContentPage>
{
    protected override void OnAttachedTo(ContentPage page)
    {
        base.OnAttachedTo(page);
        page.Appearing += Page_Appearing;
        page.Disappearing += Page_Disappearing;
    }

    protected override void OnDetachingFrom(ContentPage page)
    {
        page.Appearing -= Page_Appearing;
        page.Disappearing -= Page_Disappearing;
        base.OnDetachingFrom(page);
    }

    private async void Page_Appearing(object sender, EventArgs e)
    {
        if (sender is ITriggerPopupPage page)
        {
            await page.Triggerpopup();
        }
    }

    private async void Page_Disappearing(object sender, EventArgs e)
    {
        if (sender is ITriggerPopupPage page)
        {
            await page.Dismisspopup();
        }
    }
}
