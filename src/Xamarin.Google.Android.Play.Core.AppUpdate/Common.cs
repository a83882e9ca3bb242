using System;
using Android.Runtime;
using Java.Interop;

namespace Xamarin.Google.Android.Play.Core.Common {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.android.play.core.common']/interface[@name='IntentSenderForResultStarter']"
	[Register ("com/google/android/play/core/common/IntentSenderForResultStarter")]
	public partial interface IIntentSenderForResultStarter : IJavaObject, IJavaPeerable, IDisposable {
	}
}
