/*
 * Lets managed code call a Java object that implements the Play Core AppUpdateManager interface,
 * and lets Java call into a managed implementation of the same interface. The constructor checks
 * the handle's Java type and keeps a global reference to the object's runtime class. Each outgoing
 * method resolves its Java method ID on that class the first time it runs, packs its arguments in
 * the order the JNI signature lists them, and calls through JNIEnv. Incoming calls go the other
 * way: a static delegate for each Java method routes to an n_ method, which wraps the raw handles
 * as managed peers and calls the interface member. The static _members ties the Java interface
 * name to this class and supplies both the type check and the threshold type.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Xamarin.Google.Android.Play.Core.AppUpdate {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.android.play.core.appupdate']/interface[@name='AppUpdateManager']"
	[Register ("com/google/android/play/core/appupdate/AppUpdateManager", DoNotGenerateAcw=true)]
	internal class IAppUpdateManagerInvoker : global::Java.Lang.Object, global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager {
		
		/// <summary>
		/// Global reference to the runtime class of the wrapped object, not the interface class.
		/// The constructor creates it and Dispose releases it. Every method ID lookup below runs
		/// against this class, so the concrete Java class's own implementation is the one found.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// JNI class of the AppUpdateManager interface itself, taken from _members. In this class
		/// only Validate reads it, to check that a handle really implements the interface.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the shared static descriptor, so the runtime's peer bookkeeping treats this
		/// class as the managed side of the Java interface name registered in _members.
		/// </summary>
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Gives the base class the concrete runtime class held in class_ref rather than the
		/// interface class.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// The managed type recorded in _members, which is typeof (IAppUpdateManagerInvoker).
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Hides the inherited GetObject so callers get the result typed as IAppUpdateManager. The
		/// transfer argument says whether the wrapper takes over the reference behind handle.
		/// </summary>
		public static new global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager> (handle, transfer);
		}

		/// <summary>
		/// Returns the handle unchanged when the Java object is an instance of the interface.
		/// Otherwise it throws InvalidCastException, naming the object's actual Java class and the
		/// expected interface. It is called in the constructor's base argument, so a wrong handle
		/// is rejected before the base constructor binds to it.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.android.play.core.appupdate.AppUpdateManager"));
			return handle;
		}

		/// <summary>
		/// The class reference is deleted only when it is set, then zeroed, so a second Dispose
		/// does not delete the same global reference twice. The base Dispose runs last and handles
		/// the object reference itself.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Order matters here. Validate runs first, through the base argument. The base constructor
		/// then binds Handle, and only after that can the object's class be queried from Handle.
		/// </summary>
		public IAppUpdateManagerInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// GetObjectClass returns a local reference, which is valid only inside the current
			// native frame and cannot be kept in a field.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			// A global reference survives across calls and threads, so the lazy method ID lookups
			// later on can still use class_ref.
			this.class_ref = JNIEnv.NewGlobalRef (local_ref);
			// The local reference is no longer needed once the global one exists. Deleting it
			// keeps it from counting against the limited local reference table.
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Static, so all instances share one delegate. It stays null until the handler getter
		/// below first runs.
		/// </summary>
		static Delegate cb_completeUpdate;
#pragma warning disable 0169
		/// <summary>
		/// Builds the delegate around n_CompleteUpdate on the first call and returns the same
		/// cached delegate on every later call.
		/// </summary>
		static Delegate GetCompleteUpdateHandler ()
		{
			if (cb_completeUpdate == null)
				cb_completeUpdate = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_CompleteUpdate);
			return cb_completeUpdate;
		}

		/// <summary>
		/// Entry point for Java calling completeUpdate on a managed implementation. native__this is
		/// wrapped with DoNotTransfer because the Java caller still owns that reference. The
		/// returned Task is converted into a new local JNI handle, which is what Java receives.
		/// </summary>
		static IntPtr n_CompleteUpdate (IntPtr jnienv, IntPtr native__this)
		{
			global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.CompleteUpdate ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance cache of the Java method ID. Zero means it has not been looked up yet.
		/// </summary>
		IntPtr id_completeUpdate;
		/// <summary>
		/// Looks up completeUpdate, which takes no arguments and returns a Task, on the first call
		/// only. The call returns a local reference, and TransferLocalRef hands that reference to
		/// the managed Task wrapper, so the wrapper is responsible for releasing it.
		/// </summary>
		public unsafe global::Android.Gms.Tasks.Task CompleteUpdate ()
		{
			if (id_completeUpdate == IntPtr.Zero)
				id_completeUpdate = JNIEnv.GetMethodID (class_ref, "completeUpdate", "()Lcom/google/android/gms/tasks/Task;");
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Tasks.Task> (JNIEnv.CallObjectMethod  (Handle, id_completeUpdate), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Static delegate cache for incoming getAppUpdateInfo calls, shared by all instances and
		/// filled on first request.
		/// </summary>
		static Delegate cb_getAppUpdateInfo;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate around n_GetAppUpdateInfo once and returns the cached delegate
		/// afterward.
		/// </summary>
		static Delegate GetGetAppUpdateInfoHandler ()
		{
			if (cb_getAppUpdateInfo == null)
				cb_getAppUpdateInfo = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetAppUpdateInfo);
			return cb_getAppUpdateInfo;
		}

		/// <summary>
		/// Wraps the Java receiver without taking its reference, calls the managed
		/// GetAppUpdateInfo, and hands the Task back to Java as a fresh local handle.
		/// </summary>
		static IntPtr n_GetAppUpdateInfo (IntPtr jnienv, IntPtr native__this)
		{
			global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.GetAppUpdateInfo ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Zero until the first GetAppUpdateInfo call resolves the method ID on class_ref.
		/// </summary>
		IntPtr id_getAppUpdateInfo;
		/// <summary>
		/// Works like CompleteUpdate: a no-argument call whose returned local Task reference is
		/// taken over by the managed wrapper.
		/// </summary>
		public unsafe global::Android.Gms.Tasks.Task GetAppUpdateInfo ()
		{
			if (id_getAppUpdateInfo == IntPtr.Zero)
				id_getAppUpdateInfo = JNIEnv.GetMethodID (class_ref, "getAppUpdateInfo", "()Lcom/google/android/gms/tasks/Task;");
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Tasks.Task> (JNIEnv.CallObjectMethod  (Handle, id_getAppUpdateInfo), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Static delegate cache for incoming registerListener calls.
		/// </summary>
		static Delegate cb_registerListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate around n_RegisterListener... on first use and reuses it afterward.
		/// </summary>
		static Delegate GetRegisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_Handler ()
		{
			if (cb_registerListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_ == null)
				cb_registerListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_RegisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_);
			return cb_registerListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_;
		}

		/// <summary>
		/// Both the receiver and the listener argument are wrapped with DoNotTransfer, because the
		/// references belong to the Java caller. The method returns void, so nothing goes back to
		/// Java.
		/// </summary>
		static void n_RegisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.AppUpdate.Install.IInstallStateUpdatedListener p0 = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.Install.IInstallStateUpdatedListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.RegisterListener (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for registerListener, resolved on the first RegisterListener call.
		/// </summary>
		IntPtr id_registerListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_;
		/// <summary>
		/// Passes the managed listener to the Java object's registerListener. The signature has
		/// exactly one object parameter and a void return.
		/// </summary>
		public unsafe void RegisterListener (global::Xamarin.Google.Android.Play.Core.AppUpdate.Install.IInstallStateUpdatedListener p0)
		{
			if (id_registerListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_ == IntPtr.Zero)
				id_registerListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_ = JNIEnv.GetMethodID (class_ref, "registerListener", "(Lcom/google/android/play/core/install/InstallStateUpdatedListener;)V");
			// One stack slot, matching the single parameter in the JNI signature. The memory
			// disappears when the method returns, so the call allocates nothing on the heap.
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			// CallVoidMethod is used because the Java method returns V, so there is no result to
			// wrap.
			JNIEnv.CallVoidMethod (Handle, id_registerListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_, __args);
		}

		/// <summary>
		/// Static delegate cache for incoming startUpdateFlow calls.
		/// </summary>
		static Delegate cb_startUpdateFlow_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate around n_StartUpdateFlow... once and returns the cached one
		/// afterward.
		/// </summary>
		static Delegate GetStartUpdateFlow_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_Handler ()
		{
			if (cb_startUpdateFlow_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_ == null)
				cb_startUpdateFlow_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_L) n_StartUpdateFlow_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_);
			return cb_startUpdateFlow_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_;
		}

		/// <summary>
		/// Wraps the receiver and all three object arguments without taking ownership, calls the
		/// managed StartUpdateFlow, and returns its Task to Java as a new local handle.
		/// </summary>
		static IntPtr n_StartUpdateFlow_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0 = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Activity p1 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions p2 = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions> (native_p2, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.StartUpdateFlow (p0, p1, p2));
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the three-argument startUpdateFlow that returns a Task.
		/// </summary>
		IntPtr id_startUpdateFlow_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_;
		/// <summary>
		/// The slot order must follow the signature string: AppUpdateInfo, then Activity, then
		/// AppUpdateOptions. If the slots were swapped, JNI would hand the Java method objects of
		/// the wrong types. The returned local Task reference is taken over by the managed wrapper.
		/// </summary>
		public unsafe global::Android.Gms.Tasks.Task StartUpdateFlow (global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, global::Android.App.Activity p1, global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions p2)
		{
			if (id_startUpdateFlow_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_ == IntPtr.Zero)
				id_startUpdateFlow_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_ = JNIEnv.GetMethodID (class_ref, "startUpdateFlow", "(Lcom/google/android/play/core/appupdate/AppUpdateInfo;Landroid/app/Activity;Lcom/google/android/play/core/appupdate/AppUpdateOptions;)Lcom/google/android/gms/tasks/Task;");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			return global::Java.Lang.Object.GetObject<global::Android.Gms.Tasks.Task> (JNIEnv.CallObjectMethod  (Handle, id_startUpdateFlow_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_, __args), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Static delegate cache for incoming calls to the startUpdateFlowForResult overload that
		/// takes info, Activity, options and an int.
		/// </summary>
		static Delegate cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate around the matching n_ method once and reuses it afterward.
		/// </summary>
		static Delegate GetStartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_IHandler ()
		{
			if (cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I == null)
				cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLI_Z) n_StartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I);
			return cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I;
		}

		/// <summary>
		/// The three object handles are wrapped without taking ownership. The int p3 is passed
		/// through as is, because primitives need no conversion. The bool result goes straight back
		/// to Java.
		/// </summary>
		static bool n_StartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, int p3)
		{
			global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0 = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Activity p1 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions p2 = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions> (native_p2, JniHandleOwnership.DoNotTransfer);
			return __this.StartUpdateFlowForResult (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		/// <summary>
		/// Each Java overload of startUpdateFlowForResult has its own method ID, found by its full
		/// signature, so each overload keeps a separate cache field. Sharing one field would call
		/// whichever overload was resolved first.
		/// </summary>
		IntPtr id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I;
		/// <summary>
		/// Four slots for the signature (AppUpdateInfo, Activity, AppUpdateOptions, int) returning
		/// Z. CallBooleanMethod returns a plain bool, so there is no handle to wrap or release.
		/// </summary>
		public unsafe bool StartUpdateFlowForResult (global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, global::Android.App.Activity p1, global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions p2, int p3)
		{
			if (id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I == IntPtr.Zero)
				id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I = JNIEnv.GetMethodID (class_ref, "startUpdateFlowForResult", "(Lcom/google/android/play/core/appupdate/AppUpdateInfo;Landroid/app/Activity;Lcom/google/android/play/core/appupdate/AppUpdateOptions;I)Z");
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			return JNIEnv.CallBooleanMethod (Handle, id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroid_app_Activity_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I, __args);
		}

		/// <summary>
		/// Static delegate cache for incoming calls to the overload that takes an
		/// ActivityResultLauncher.
		/// </summary>
		static Delegate cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroidx_activity_result_ActivityResultLauncher_Lcom_google_android_play_core_appupdate_AppUpdateOptions_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate around the launcher n_ method once and returns the cached one
		/// afterward.
		/// </summary>
		static Delegate GetStartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroidx_activity_result_ActivityResultLauncher_Lcom_google_android_play_core_appupdate_AppUpdateOptions_Handler ()
		{
			if (cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroidx_activity_result_ActivityResultLauncher_Lcom_google_android_play_core_appupdate_AppUpdateOptions_ == null)
				cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroidx_activity_result_ActivityResultLauncher_Lcom_google_android_play_core_appupdate_AppUpdateOptions_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_Z) n_StartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroidx_activity_result_ActivityResultLauncher_Lcom_google_android_play_core_appupdate_AppUpdateOptions_);
			return cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroidx_activity_result_ActivityResultLauncher_Lcom_google_android_play_core_appupdate_AppUpdateOptions_;
		}

		/// <summary>
		/// This overload has no int parameter. The three object handles are wrapped with
		/// DoNotTransfer, and the managed bool result is returned to Java directly.
		/// </summary>
		static bool n_StartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroidx_activity_result_ActivityResultLauncher_Lcom_google_android_play_core_appupdate_AppUpdateOptions_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2)
		{
			global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0 = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			AndroidX.Activity.Result.ActivityResultLauncher p1 = global::Java.Lang.Object.GetObject<AndroidX.Activity.Result.ActivityResultLauncher> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions p2 = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions> (native_p2, JniHandleOwnership.DoNotTransfer);
			return __this.StartUpdateFlowForResult (p0, p1, p2);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the overload with the signature (AppUpdateInfo, ActivityResultLauncher,
		/// AppUpdateOptions) returning a boolean.
		/// </summary>
		IntPtr id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroidx_activity_result_ActivityResultLauncher_Lcom_google_android_play_core_appupdate_AppUpdateOptions_;
		/// <summary>
		/// Three slots in signature order: info, launcher, options. The Java boolean result is
		/// returned unchanged.
		/// </summary>
		public unsafe bool StartUpdateFlowForResult (global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, AndroidX.Activity.Result.ActivityResultLauncher p1, global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions p2)
		{
			if (id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroidx_activity_result_ActivityResultLauncher_Lcom_google_android_play_core_appupdate_AppUpdateOptions_ == IntPtr.Zero)
				id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroidx_activity_result_ActivityResultLauncher_Lcom_google_android_play_core_appupdate_AppUpdateOptions_ = JNIEnv.GetMethodID (class_ref, "startUpdateFlowForResult", "(Lcom/google/android/play/core/appupdate/AppUpdateInfo;Landroidx/activity/result/ActivityResultLauncher;Lcom/google/android/play/core/appupdate/AppUpdateOptions;)Z");
			JValue* __args = stackalloc JValue [3];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			return JNIEnv.CallBooleanMethod (Handle, id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Landroidx_activity_result_ActivityResultLauncher_Lcom_google_android_play_core_appupdate_AppUpdateOptions_, __args);
		}

		/// <summary>
		/// Static delegate cache for incoming calls to the overload that takes an
		/// IntentSenderForResultStarter, options and an int.
		/// </summary>
		static Delegate cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Lcom_google_android_play_core_common_IntentSenderForResultStarter_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate around the starter-and-options n_ method once and reuses it
		/// afterward.
		/// </summary>
		static Delegate GetStartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Lcom_google_android_play_core_common_IntentSenderForResultStarter_Lcom_google_android_play_core_appupdate_AppUpdateOptions_IHandler ()
		{
			if (cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Lcom_google_android_play_core_common_IntentSenderForResultStarter_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I == null)
				cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Lcom_google_android_play_core_common_IntentSenderForResultStarter_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLLI_Z) n_StartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Lcom_google_android_play_core_common_IntentSenderForResultStarter_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I);
			return cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Lcom_google_android_play_core_common_IntentSenderForResultStarter_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I;
		}

		/// <summary>
		/// Wraps info, starter and options as managed peers without taking their references. The
		/// int is passed through, and the bool result goes back to Java.
		/// </summary>
		static bool n_StartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Lcom_google_android_play_core_common_IntentSenderForResultStarter_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1, IntPtr native_p2, int p3)
		{
			global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0 = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.Common.IIntentSenderForResultStarter p1 = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Common.IIntentSenderForResultStarter> (native_p1, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions p2 = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions> (native_p2, JniHandleOwnership.DoNotTransfer);
			return __this.StartUpdateFlowForResult (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the overload (AppUpdateInfo, IntentSenderForResultStarter,
		/// AppUpdateOptions, int) returning a boolean.
		/// </summary>
		IntPtr id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Lcom_google_android_play_core_common_IntentSenderForResultStarter_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I;
		/// <summary>
		/// Four slots that mirror the signature: three object references followed by the int in
		/// slot 3.
		/// </summary>
		public unsafe bool StartUpdateFlowForResult (global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, global::Xamarin.Google.Android.Play.Core.Common.IIntentSenderForResultStarter p1, global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateOptions p2, int p3)
		{
			if (id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Lcom_google_android_play_core_common_IntentSenderForResultStarter_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I == IntPtr.Zero)
				id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Lcom_google_android_play_core_common_IntentSenderForResultStarter_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I = JNIEnv.GetMethodID (class_ref, "startUpdateFlowForResult", "(Lcom/google/android/play/core/appupdate/AppUpdateInfo;Lcom/google/android/play/core/common/IntentSenderForResultStarter;Lcom/google/android/play/core/appupdate/AppUpdateOptions;I)Z");
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			return JNIEnv.CallBooleanMethod (Handle, id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_Lcom_google_android_play_core_common_IntentSenderForResultStarter_Lcom_google_android_play_core_appupdate_AppUpdateOptions_I, __args);
		}

		/// <summary>
		/// Static delegate cache for incoming calls to the overload that takes info, an int, an
		/// Activity and an int.
		/// </summary>
		static Delegate cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILandroid_app_Activity_I;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate around this n_ method once. Its marshal type has a different shape
		/// from the options overloads, because an int sits between the object arguments.
		/// </summary>
		static Delegate GetStartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILandroid_app_Activity_IHandler ()
		{
			if (cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILandroid_app_Activity_I == null)
				cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILandroid_app_Activity_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLILI_Z) n_StartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILandroid_app_Activity_I);
			return cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILandroid_app_Activity_I;
		}

		/// <summary>
		/// Only native_p0 and native_p2 are handles that need wrapping. p1 and p3 arrive as ints
		/// and are passed through unchanged.
		/// </summary>
		static bool n_StartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILandroid_app_Activity_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, IntPtr native_p2, int p3)
		{
			global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0 = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Android.App.Activity p2 = global::Java.Lang.Object.GetObject<global::Android.App.Activity> (native_p2, JniHandleOwnership.DoNotTransfer);
			return __this.StartUpdateFlowForResult (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the overload (AppUpdateInfo, int, Activity, int) returning a boolean.
		/// </summary>
		IntPtr id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILandroid_app_Activity_I;
		/// <summary>
		/// The signature (L…AppUpdateInfo;ILandroid/app/Activity;I)Z puts an int between two
		/// objects. For example, a call with (info, 1, activity, 2) fills slot 0 with info, slot 1
		/// with 1, slot 2 with activity and slot 3 with 2, in that order.
		/// </summary>
		public unsafe bool StartUpdateFlowForResult (global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, int p1, global::Android.App.Activity p2, int p3)
		{
			if (id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILandroid_app_Activity_I == IntPtr.Zero)
				id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILandroid_app_Activity_I = JNIEnv.GetMethodID (class_ref, "startUpdateFlowForResult", "(Lcom/google/android/play/core/appupdate/AppUpdateInfo;ILandroid/app/Activity;I)Z");
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			return JNIEnv.CallBooleanMethod (Handle, id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILandroid_app_Activity_I, __args);
		}

		/// <summary>
		/// Static delegate cache for incoming calls to the overload that takes info, an int, an
		/// IntentSenderForResultStarter and an int.
		/// </summary>
		static Delegate cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILcom_google_android_play_core_common_IntentSenderForResultStarter_I;
#pragma warning disable 0169
		/// <summary>
		/// Reuses the same marshal shape as the Activity overload, because both have the layout
		/// object, int, object, int.
		/// </summary>
		static Delegate GetStartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILcom_google_android_play_core_common_IntentSenderForResultStarter_IHandler ()
		{
			if (cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILcom_google_android_play_core_common_IntentSenderForResultStarter_I == null)
				cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILcom_google_android_play_core_common_IntentSenderForResultStarter_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLILI_Z) n_StartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILcom_google_android_play_core_common_IntentSenderForResultStarter_I);
			return cb_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILcom_google_android_play_core_common_IntentSenderForResultStarter_I;
		}

		/// <summary>
		/// Wraps info and the starter from their handles without taking ownership. The two ints
		/// pass straight through to the managed call.
		/// </summary>
		static bool n_StartUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILcom_google_android_play_core_common_IntentSenderForResultStarter_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1, IntPtr native_p2, int p3)
		{
			global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0 = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo> (native_p0, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.Common.IIntentSenderForResultStarter p2 = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.Common.IIntentSenderForResultStarter> (native_p2, JniHandleOwnership.DoNotTransfer);
			return __this.StartUpdateFlowForResult (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for the overload (AppUpdateInfo, int, IntentSenderForResultStarter, int)
		/// returning a boolean.
		/// </summary>
		IntPtr id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILcom_google_android_play_core_common_IntentSenderForResultStarter_I;
		/// <summary>
		/// Same slot layout as the Activity variant, with the starter in slot 2. Only the signature
		/// string and the cached ID differ.
		/// </summary>
		public unsafe bool StartUpdateFlowForResult (global::Xamarin.Google.Android.Play.Core.AppUpdate.AppUpdateInfo p0, int p1, global::Xamarin.Google.Android.Play.Core.Common.IIntentSenderForResultStarter p2, int p3)
		{
			if (id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILcom_google_android_play_core_common_IntentSenderForResultStarter_I == IntPtr.Zero)
				id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILcom_google_android_play_core_common_IntentSenderForResultStarter_I = JNIEnv.GetMethodID (class_ref, "startUpdateFlowForResult", "(Lcom/google/android/play/core/appupdate/AppUpdateInfo;ILcom/google/android/play/core/common/IntentSenderForResultStarter;I)Z");
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			return JNIEnv.CallBooleanMethod (Handle, id_startUpdateFlowForResult_Lcom_google_android_play_core_appupdate_AppUpdateInfo_ILcom_google_android_play_core_common_IntentSenderForResultStarter_I, __args);
		}

		/// <summary>
		/// Static delegate cache for incoming unregisterListener calls.
		/// </summary>
		static Delegate cb_unregisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_;
#pragma warning disable 0169
		/// <summary>
		/// Creates the delegate around n_UnregisterListener... on first use and reuses it
		/// afterward.
		/// </summary>
		static Delegate GetUnregisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_Handler ()
		{
			if (cb_unregisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_ == null)
				cb_unregisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_UnregisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_);
			return cb_unregisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_;
		}

		/// <summary>
		/// Mirrors the register callback: both references stay owned by the Java caller, and the
		/// managed UnregisterListener is called with the wrapped listener.
		/// </summary>
		static void n_UnregisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager __this = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.IAppUpdateManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Xamarin.Google.Android.Play.Core.AppUpdate.Install.IInstallStateUpdatedListener p0 = global::Java.Lang.Object.GetObject<global::Xamarin.Google.Android.Play.Core.AppUpdate.Install.IInstallStateUpdatedListener> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.UnregisterListener (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID for unregisterListener, resolved on the first UnregisterListener call.
		/// </summary>
		IntPtr id_unregisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_;
		/// <summary>
		/// Passes the listener to the Java object's unregisterListener, using one stack slot and a
		/// void call, the same way RegisterListener does.
		/// </summary>
		public unsafe void UnregisterListener (global::Xamarin.Google.Android.Play.Core.AppUpdate.Install.IInstallStateUpdatedListener p0)
		{
			if (id_unregisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_ == IntPtr.Zero)
				id_unregisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_ = JNIEnv.GetMethodID (class_ref, "unregisterListener", "(Lcom/google/android/play/core/install/InstallStateUpdatedListener;)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			JNIEnv.CallVoidMethod (Handle, id_unregisterListener_Lcom_google_android_play_core_install_InstallStateUpdatedListener_, __args);
		}

		/// <summary>
		/// Binds the Java interface name to this managed type. java_class_ref, JniPeerMembers and
		/// ThresholdType all read from this one static instance.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/android/play/core/appupdate/AppUpdateManager", typeof (IAppUpdateManagerInvoker));
	}

}
