// Stands in for the Java side of Google Play Core's in-app updates on the phone
// (com.google.android.play.core.appupdate: AppUpdateManagerFactory, the app update manager,
// AppUpdateInfo, AppUpdateOptions) and for the Play Store behind it. The store offers no update
// until a test's own call offers one (Store.OfferUpdate).
using System.Collections.Generic;
using Android.Gms.Tasks;
using Android.Runtime;

namespace PlayStore;

/// <summary>The Play Store as the phone sees it, and the calls tests make on it.</summary>
public static class Store
{
	// com.google.android.play.core.install.model.UpdateAvailability
	internal const int UpdateNotAvailable = 1, UpdateAvailable = 2, DeveloperTriggeredUpdateInProgress = 3;

	static readonly object gate = new();
	static readonly List<StartedFlow> startedFlows = [];
	static readonly List<object> listeners = [];
	static int offeredVersionCode;
	static bool updateStarted;

	/// <summary>The version code installed on the phone; 1 on a fresh phone.</summary>
	public static int InstalledVersionCode { get; private set; } = 1;

	public static int CompleteUpdateCalls { get; private set; }

	/// <summary>The update flows started, in order, each with the launcher it was given.</summary>
	public static IReadOnlyList<StartedFlow> StartedFlows {
		get { lock (gate) return [.. startedFlows]; }
	}

	/// <summary>The install state listeners registered now.</summary>
	public static IReadOnlyList<object> Listeners {
		get { lock (gate) return [.. listeners]; }
	}

	/// <summary>Publishes versionCode; it is an update while it is above the installed version.</summary>
	public static void OfferUpdate(int versionCode)
	{
		lock (gate)
			offeredVersionCode = versionCode;
	}

	/// <summary>A fresh phone: version 1 installed, nothing offered, no flows or listeners.</summary>
	public static void Reset()
	{
		lock (gate) {
			InstalledVersionCode = 1;
			offeredVersionCode = 0;
			updateStarted = false;
			CompleteUpdateCalls = 0;
			startedFlows.Clear();
			listeners.Clear();
		}
	}

	internal static int Availability()
	{
		lock (gate)
			return updateStarted ? DeveloperTriggeredUpdateInProgress
				: offeredVersionCode > InstalledVersionCode ? UpdateAvailable : UpdateNotAvailable;
	}

	/// <summary>An update that has been started stays in progress until CompleteUpdate installs it.</summary>
	internal static void StartFlow(int appUpdateType, object launcher)
	{
		lock (gate) {
			startedFlows.Add(new(appUpdateType, launcher));
			updateStarted = true;
		}
	}

	internal static void CompleteUpdate()
	{
		lock (gate) {
			CompleteUpdateCalls++;
			if (updateStarted) {
				InstalledVersionCode = offeredVersionCode;
				updateStarted = false;
			}
		}
	}

	internal static void Listen(object listener, bool register)
	{
		lock (gate)
			if (register)
				listeners.Add(listener);
			else
				listeners.Remove(listener);
	}
}

/// <summary>An update flow started with an AppUpdateType and the ActivityResultLauncher it was given.</summary>
public sealed record StartedFlow(int AppUpdateType, object Launcher);

/// <summary>The Java classes of Play Core's in-app updates, answering from the Store.</summary>
internal static class PlayCoreJava
{
	const string Package = "com/google/android/play/core/appupdate/";
	const string Task = "Lcom/google/android/gms/tasks/Task;";
	const string Listener = "Lcom/google/android/play/core/install/InstallStateUpdatedListener;";

	static JavaClass manager, info, options, builder;

	internal static void Define()
	{
		var obj = JavaVM.FindClass("java/lang/Object");
		var managerInterface = JavaVM.Define(new JavaClass(Package + "AppUpdateManager", null, []));
		manager = JavaVM.Define(new JavaClass(Package + "StoreAppUpdateManager", obj, [managerInterface])
			.Method("getAppUpdateInfo", "()" + Task, (_, _) => new JavaTask(new Info(Store.Availability())))
			.Method("completeUpdate", "()" + Task, (_, _) => {
				Store.CompleteUpdate();
				return new JavaTask(null);
			})
			.Method("registerListener", "(" + Listener + ")V", (_, a) => {
				Store.Listen(a[0], true);
				return null;
			})
			.Method("unregisterListener", "(" + Listener + ")V", (_, a) => {
				Store.Listen(a[0], false);
				return null;
			})
			.Method("startUpdateFlowForResult", $"(L{Package}AppUpdateInfo;Landroidx/activity/result/ActivityResultLauncher;L{Package}AppUpdateOptions;)Z", (_, a) => {
				var type = ((Options) a[2]).AppUpdateType;
				if (!((Info) a[0]).IsUpdateTypeAllowed(type))
					return false;
				Store.StartFlow(type, a[1]);
				return true;
			}));
		JavaVM.Define(new JavaClass(Package + "AppUpdateManagerFactory", obj, [])
			.Method("create", $"(Landroid/content/Context;)L{Package}AppUpdateManager;", (_, _) => new Manager()));
		info = JavaVM.Define(new JavaClass(Package + "AppUpdateInfo", obj, [])
			.Method("updateAvailability", "()I", (self, _) => ((Info) self).UpdateAvailability)
			.Method("isUpdateTypeAllowed", "(I)Z", (self, a) => ((Info) self).IsUpdateTypeAllowed((int) a[0])));
		options = JavaVM.Define(new JavaClass(Package + "AppUpdateOptions", obj, [])
			.Method("newBuilder", $"(I)L{Package}AppUpdateOptions$Builder;", (_, a) => new Builder((int) a[0])));
		builder = JavaVM.Define(new JavaClass(Package + "AppUpdateOptions$Builder", obj, [])
			.Method("build", $"()L{Package}AppUpdateOptions;", (self, _) => new Options(((Builder) self).AppUpdateType)));
	}

	sealed class Manager : JavaInstance
	{
		public override JavaClass Class => manager;
	}

	/// <summary>What the store said when asked; both update types are allowed while there is an update.</summary>
	sealed class Info(int updateAvailability) : JavaInstance
	{
		public override JavaClass Class => info;
		public int UpdateAvailability => updateAvailability;
		public bool IsUpdateTypeAllowed(int appUpdateType) => updateAvailability != Store.UpdateNotAvailable && appUpdateType is 0 or 1;
	}

	sealed class Builder(int appUpdateType) : JavaInstance
	{
		public override JavaClass Class => builder;
		public int AppUpdateType => appUpdateType;
	}

	sealed class Options(int appUpdateType) : JavaInstance
	{
		public override JavaClass Class => options;
		public int AppUpdateType => appUpdateType;
	}
}
