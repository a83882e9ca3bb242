// Stands in for MAUI's Android-only Microsoft.Maui.MauiAppCompatActivity: its OnCreate creates the
// MAUI window from the application (IApplication.CreateWindow), which adds it to the application's
// Windows.
using Android.OS;

namespace Microsoft.Maui;

public class MauiAppCompatActivity : AndroidX.Activity.ComponentActivity
{
	protected internal override void OnCreate(Bundle savedInstanceState)
	{
		base.OnCreate(savedInstanceState);
		var platformApplication = IPlatformApplication.Current;
		platformApplication.Application.CreateWindow(new ActivationState(new MauiContext(platformApplication.Services)));
	}
}
