/*
 * Launcher activity: on creation it sets up MAUI platform helpers, registers a launcher for
 * intent-sender results and starts the SaveService update check without awaiting it. The
 * constructor subscribes two unhandled-exception hooks whose handlers are empty, and the result
 * callback does nothing.
 */
using Android.App;
using Android.Content.PM;
using Android.Runtime;
using AndroidX.Activity.Result;
using AndroidX.Activity.Result.Contract;
using Java.Interop;
using Java.Lang;
using Microsoft.Maui;
using static AndroidX.Activity.Result.Contract.ActivityResultContracts;

namespace CyleVia.PortalApp;

[Activity(Theme = "@style/SplashTheme", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.UiMode | ConfigChanges.ScreenLayout | ConfigChanges.SmallestScreenSize | ConfigChanges.Density)]
public class MainActivity : MauiAppCompatActivity
{
	/// <summary>
	/// Static so that other code can start a result flow; it is null until the first OnCreate has
	/// run.
	/// </summary>
	internal static ActivityResultLauncher UpdateFlowLauncher { get; private set; }
	
	protected override void OnCreate(Android.OS.Bundle savedInstanceState)
	{
		
		base.OnCreate(savedInstanceState);
		Microsoft.Maui.ApplicationModel.Platform.Init(this, savedInstanceState);
        // AndroidX requires result launchers to be registered before the activity is started, so
        // this stays in OnCreate.
        UpdateFlowLauncher = RegisterForActivityResult(new StartIntentSenderForResult(), new ActivityResultCallback());
        // If SaveService is not registered, the null-conditional skips the update.
        _ = IPlatformApplication.Current.Services.GetService<Services.SaveService>()?.UpdateApp();
	}

	
	public MainActivity()
	{
		Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += UnhandledException;

		System.AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
	}

	private void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
	{
	}

	private void UnhandledException(object sender, RaiseThrowableEventArgs e)
	{
	}
	
}


public class ActivityResultCallback : Java.Lang.Object, Android.Runtime.IJavaObject, System.IDisposable, IJavaPeerable,
	AndroidX.Activity.Result.IActivityResultCallback
{
	public void OnActivityResult(Java.Lang.Object result)
	{
		
	}
}
