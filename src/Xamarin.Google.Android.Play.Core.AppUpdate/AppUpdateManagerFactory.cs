using System;
using Android.Runtime;
using Java.Interop;

namespace Xamarin.Google.Android.Play.Core.AppUpdate {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.play.core.appupdate']/class[@name='AppUpdateManagerFactory']"
	[Register ("com/google/android/play/core/appupdate/AppUpdateManagerFactory", DoNotGenerateAcw=true)]
	public partial class AppUpdateManagerFactory : global::Java.Lang.Object {

		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/google/android/play/core/appupdate/AppUpdateManagerFactory", ref java_class_handle);
			}
		}

		protected AppUpdateManagerFactory (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_create_Landroid_content_Context_;
		/// <summary>
		/// Returns the app update manager of the given context. The Java side owns the manager; the
		/// returned local reference is handed to the managed peer.
		/// </summary>
		public static unsafe global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager Create (global::Android.Content.Context context)
		{
			if (id_create_Landroid_content_Context_ == IntPtr.Zero)
				id_create_Landroid_content_Context_ = JNIEnv.GetStaticMethodID (class_ref, "create", "(Landroid/content/Context;)Lcom/google/android/play/core/appupdate/AppUpdateManager;");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (context);
			return global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager> (JNIEnv.CallStaticObjectMethod (class_ref, id_create_Landroid_content_Context_, __args), JniHandleOwnership.TransferLocalRef);
		}
	}
}
