/*
 * Binds the Play Core install-state listener interface and two sets of int constants.
 * UpdateAvailability holds the values that AppUpdateInfo.UpdateAvailability returns. AppUpdateType
 * holds the values that IsUpdateTypeAllowed and AppUpdateOptions.NewBuilder take.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Xamarin.Google.Android.Play.Core.AppUpdate.Install {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.play.core.install']/interface[@name='InstallStateUpdatedListener']"
	[Register ("com/google/android/play/core/install/InstallStateUpdatedListener")]
	public partial interface IInstallStateUpdatedListener : IJavaObject, IJavaPeerable, IDisposable {
	}
}

namespace Xamarin.Google.Android.Play.Core.Install.Model {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.play.core.install.model']/interface[@name='UpdateAvailability']"
	[Register ("com/google/android/play/core/install/model/UpdateAvailability", DoNotGenerateAcw=true)]
	public abstract class UpdateAvailability : global::Java.Lang.Object {

		/// <summary>
		/// Zero means the store gave no answer about updates, which is different from saying no
		/// update exists (1).
		/// </summary>
		public const int Unknown = 0;

		public const int UpdateNotAvailable = 1;

		public const int UpdateAvailable = 2;

		/// <summary>
		/// An update that the app itself started and that is still running reports 3.
		/// </summary>
		public const int DeveloperTriggeredUpdateInProgress = 3;
	}

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.play.core.install.model']/interface[@name='AppUpdateType']"
	[Register ("com/google/android/play/core/install/model/AppUpdateType", DoNotGenerateAcw=true)]
	public abstract class AppUpdateType : global::Java.Lang.Object {

		/// <summary>
		/// Flexible (0) lets the user keep using the app while the update downloads; Immediate (1)
		/// holds the app until the update is installed.
		/// </summary>
		public const int Flexible = 0;

		public const int Immediate = 1;
	}
}
