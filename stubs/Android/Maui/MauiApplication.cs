// Stands in for MAUI's Android-only Microsoft.Maui.MauiApplication (Microsoft.Maui.dll for Android):
// the Android application whose OnCreate builds the MAUI app from CreateMauiApp() and resolves its
// IApplication. MauiApplication.Current (or IPlatformApplication.Current) reaches its Services and
// Application.
using System;
using Android.Runtime;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Hosting;

namespace Microsoft.Maui;

public abstract class MauiApplication : Android.App.Application, IPlatformApplication
{
	protected MauiApplication(IntPtr handle, JniHandleOwnership ownership) : base(handle, ownership)
	{
		Current = this;
		IPlatformApplication.Current = this;
	}

	public static MauiApplication Current { get; private set; }

	public IServiceProvider Services { get; protected set; }

	public IApplication Application { get; protected set; }

	protected abstract MauiApp CreateMauiApp();

	public override void OnCreate()
	{
		Services = CreateMauiApp().Services;
		Application = Services.GetRequiredService<IApplication>();
		base.OnCreate();
	}
}
