/*
 * Declares the managed side of the Play Core AppUpdateManager Java interface, which
 * AppUpdateManagerFactory.Create returns. GetAppUpdateInfo yields a Play services Task whose
 * result is the AppUpdateInfo. That info, together with either an AppUpdateOptions or an
 * update-type int, is what the StartUpdateFlow overloads need to launch an update. The two
 * listener methods add and remove an IInstallStateUpdatedListener.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Xamarin.Google.Android.Play.Core.AppUpdate {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.play.core.appupdate']/interface[@name='AppUpdateManager']"
	[Register ("com/google/android/play/core/appupdate/AppUpdateManager")]
	public partial interface IAppUpdateManager : IJavaObject, IJavaPeerable, IDisposable {

		/// <summary>
		/// Returns a Task rather than blocking; the result has to be awaited through the Task's
		/// listeners.
		/// </summary>
		global::Android.Gms.Tasks.Task CompleteUpdate ();

		global::Android.Gms.Tasks.Task GetAppUpdateInfo ();

		void RegisterListener (global::Xamarin.Google.Android.Play.Core.AppUpdate.Install.IInstallStateUpdatedListener p0);

		global::Android.Gms.Tasks.Task StartUpdateFlow (global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, global::Android.App.Activity p1, global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions p2);

		/// <summary>
		/// The trailing int is the request code that the activity's result callback receives for
		/// this flow.
		/// </summary>
		bool StartUpdateFlowForResult (global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, global::Android.App.Activity p1, global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions p2, int p3);

		/// <summary>
		/// Takes no request code, because the result comes back through the ActivityResultLauncher
		/// instead.
		/// </summary>
		bool StartUpdateFlowForResult (global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, global::AndroidX.Activity.Result.ActivityResultLauncher p1, global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions p2);

		/// <summary>
		/// For callers that start the intent sender themselves; the trailing int is again the
		/// request code.
		/// </summary>
		bool StartUpdateFlowForResult (global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, global::Xamarin.Google.Android.Play.Core.Common.IIntentSenderForResultStarter p1, global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions p2, int p3);

		/// <summary>
		/// The second int is an AppUpdateType value, such as Flexible (0), given in place of an
		/// AppUpdateOptions.
		/// </summary>
		bool StartUpdateFlowForResult (global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, int p1, global::Android.App.Activity p2, int p3);

		bool StartUpdateFlowForResult (global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, int p1, global::Xamarin.Google.Android.Play.Core.Common.IIntentSenderForResultStarter p2, int p3);

		/// <summary>
		/// Should receive the same listener object that RegisterListener was given.
		/// </summary>
		void UnregisterListener (global::Xamarin.Google.Android.Play.Core.AppUpdate.Install.IInstallStateUpdatedListener p0);
	}
}
