using System;
using Android.Runtime;
using Java.Interop;

namespace Xamarin.Google.Android.Play.Core.AppUpdate {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.play.core.appupdate']/class[@name='AppUpdateInfo']"
	[Register ("com/google/android/play/core/appupdate/AppUpdateInfo", DoNotGenerateAcw=true)]
	public partial class AppUpdateInfo : global::Java.Lang.Object {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/google/android/play/core/appupdate/AppUpdateInfo", ref java_class_handle);
			}
		}

		protected AppUpdateInfo (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_updateAvailability;
		/// <summary>
		/// One of the Install.Model.UpdateAvailability values, as the store answered when this info was made.
		/// </summary>
		public virtual unsafe int UpdateAvailability ()
		{
			if (id_updateAvailability == IntPtr.Zero)
				id_updateAvailability = JNIEnv.GetMethodID (class_ref, "updateAvailability", "()I");
			return JNIEnv.CallIntMethod (Handle, id_updateAvailability);
		}

		static IntPtr id_isUpdateTypeAllowed_I;
		/// <summary>
		/// Whether a flow of the given Install.Model.AppUpdateType may be started with this info.
		/// </summary>
		public virtual unsafe bool IsUpdateTypeAllowed (int p0)
		{
			if (id_isUpdateTypeAllowed_I == IntPtr.Zero)
				id_isUpdateTypeAllowed_I = JNIEnv.GetMethodID (class_ref, "isUpdateTypeAllowed", "(I)Z");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			return JNIEnv.CallBooleanMethod (Handle, id_isUpdateTypeAllowed_I, __args);
		}
	}
}
