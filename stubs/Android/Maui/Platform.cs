// Stands in for the Android-only members of MAUI Essentials' Microsoft.Maui.ApplicationModel.Platform
// (Init and AppContext), added to the existing Platform type as C# 14 static extension members.
namespace Microsoft.Maui.ApplicationModel;

public static class AndroidPlatformExtensions
{
	static Android.Content.Context appContext;

	extension(Platform)
	{
		/// <summary>Takes the application context for Essentials; the activity serves when no application exists.</summary>
		public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle) =>
			appContext = Android.App.Application.Context ?? activity;

		public static Android.Content.Context AppContext => appContext ?? Android.App.Application.Context;
	}
}
