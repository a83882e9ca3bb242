// Stands in for Mono.Android's Android.App: Application (the process's application object and its
// context), Activity, Instrumentation (what the system uses to run an activity's OnCreate) and the
// [Activity]/[Application] manifest attributes.
using System;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;

namespace Android.App;

[AttributeUsage(AttributeTargets.Class)]
public sealed class ActivityAttribute : Attribute
{
	public string Theme { get; set; }
	public bool MainLauncher { get; set; }
	public ScreenOrientation ScreenOrientation { get; set; }
	public ConfigChanges ConfigurationChanges { get; set; }
}

[AttributeUsage(AttributeTargets.Class)]
public sealed class ApplicationAttribute : Attribute
{
}

[Register("android/app/Application", DoNotGenerateAcw = true)]
public class Application : Context
{
	/// <summary>The application object is the process's application context.</summary>
	protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) => Context = this;

	public static Context Context { get; private set; }

	public virtual void OnCreate()
	{
	}
}

[Register("android/app/Activity", DoNotGenerateAcw = true)]
public class Activity : Context
{
	protected internal virtual void OnCreate(Bundle savedInstanceState)
	{
	}
}

[Register("android/app/Instrumentation", DoNotGenerateAcw = true)]
public class Instrumentation : Java.Lang.Object
{
	public virtual void CallActivityOnCreate(Activity activity, Bundle icicle) => activity.OnCreate(icicle);
}
