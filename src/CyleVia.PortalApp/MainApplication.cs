/*
 * Android application class that hands MAUI startup to MauiProgram.CreateMauiApp.
 */
using Android.App;
using Microsoft.Maui;
using Microsoft.Maui.Hosting;
using static Android.Icu.Text.ListFormatter;
using static Android.Provider.Telephony;

namespace CyleVia.PortalApp;

[Application]
public class MainApplication : MauiApplication
{
	/// <summary>
	/// The Android runtime uses this handle constructor to create the managed peer.
	/// </summary>
	public MainApplication(IntPtr handle, Android.Runtime.JniHandleOwnership ownership)
		: base(handle, ownership)
	{
	}

	protected override MauiApp CreateMauiApp()
	{
		return MauiProgram.CreateMauiApp();
	}
}
