/*
 * Binds the Play Core Java class AppUpdateOptions and its nested Builder to managed peers through
 * JNI. NewBuilder calls the static Java newBuilder with an update type and wraps the builder it
 * returns. Build on that builder calls Java build and wraps the resulting options, the type that
 * the StartUpdateFlow methods of IAppUpdateManager take. Each method looks up its Java method ID
 * on the first call and caches it in a static field.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Xamarin.Google.Android.Play.Core.AppUpdate {

	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.play.core.appupdate']/class[@name='AppUpdateOptions']"
	[Register ("com/google/android/play/core/appupdate/AppUpdateOptions", DoNotGenerateAcw=true)]
	public partial class AppUpdateOptions : global::Java.Lang.Object {

		// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.play.core.appupdate']/class[@name='AppUpdateOptions.Builder']"
		[Register ("com/google/android/play/core/appupdate/AppUpdateOptions$Builder", DoNotGenerateAcw=true)]
		public partial class Builder : global::Java.Lang.Object {

			/// <summary>
			/// Set by JNIEnv.FindClass the first time class_ref is read; later reads reuse this
			/// cached handle.
			/// </summary>
			internal static IntPtr java_class_handle;
			internal static IntPtr class_ref {
				get {
					// The '$' in the JNI name marks Builder as a nested class, so Builder needs
					// its own handle, separate from the outer class's.
					return JNIEnv.FindClass ("com/google/android/play/core/appupdate/AppUpdateOptions$Builder", ref java_class_handle);
				}
			}

			/// <summary>
			/// Used by the binding runtime to wrap a Java builder that already exists; the
			/// ownership value tells whether this peer takes over the reference.
			/// </summary>
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			static IntPtr id_build;
			public virtual unsafe global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions Build ()
			{
				// The ID stays Zero until the first call and then serves every later call without
				// a new lookup.
				if (id_build == IntPtr.Zero)
					id_build = JNIEnv.GetMethodID (class_ref, "build", "()Lcom/google/android/play/core/appupdate/AppUpdateOptions;");
				// TransferLocalRef gives the local reference returned by the call to the new peer,
				// which then owns and releases it.
				return global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions> (JNIEnv.CallObjectMethod (Handle, id_build), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Belongs to the outer AppUpdateOptions class and is unrelated to the Builder's field of
		/// the same name.
		/// </summary>
		internal static IntPtr java_class_handle;
		internal static IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/google/android/play/core/appupdate/AppUpdateOptions", ref java_class_handle);
			}
		}

		protected AppUpdateOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static IntPtr id_newBuilder_I;
		/// <summary>
		/// A builder of options for a flow of the given Install.Model.AppUpdateType.
		/// </summary>
		public static unsafe global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions.Builder NewBuilder (int appUpdateType)
		{
			if (id_newBuilder_I == IntPtr.Zero)
				id_newBuilder_I = JNIEnv.GetStaticMethodID (class_ref, "newBuilder", "(I)Lcom/google/android/play/core/appupdate/AppUpdateOptions$Builder;");
			// One argument slot on the stack carries the int update type, for example
			// AppUpdateType.Immediate (1).
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (appUpdateType);
			return global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions.Builder> (JNIEnv.CallStaticObjectMethod (class_ref, id_newBuilder_I, __args), JniHandleOwnership.TransferLocalRef);
		}
	}
}
