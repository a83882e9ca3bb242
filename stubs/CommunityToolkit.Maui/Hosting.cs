// Stand-in for CommunityToolkit.Maui's hosting and DI helpers: UseMauiCommunityToolkit, Options, the
// view/view-model registrations with Shell routes, and the toolkit XAML namespace.
using System.ComponentModel;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Converters")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]

namespace CommunityToolkit.Maui;

/// <summary>Toolkit settings handed to the UseMauiCommunityToolkit callback (none are used by the app).</summary>
public class Options
{
}

public static class AppBuilderExtensions
{
	// Popups, toasts and snackbars need no platform handlers in this stand-in, so this only runs the callback.
	public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder, Action<Options> options = null)
	{
		options?.Invoke(new Options());
		return builder;
	}
}

public static class ServiceCollectionExtensions
{
	public static IServiceCollection AddTransient<TView, TViewModel>(this IServiceCollection services)
		where TView : BindableObject
		where TViewModel : class, INotifyPropertyChanged
		=> services.AddTransient<TView>().AddTransient<TViewModel>();

	public static IServiceCollection AddTransientWithShellRoute<TView, TViewModel>(this IServiceCollection services, string route)
		where TView : NavigableElement
		where TViewModel : class, INotifyPropertyChanged
	{
		Routing.RegisterRoute(route, typeof(TView));
		return services.AddTransient<TView>().AddTransient<TViewModel>();
	}

	public static IServiceCollection AddSingletonWithShellRoute<TView, TViewModel>(this IServiceCollection services, string route)
		where TView : NavigableElement
		where TViewModel : class, INotifyPropertyChanged
	{
		Routing.RegisterRoute(route, typeof(TView));
		return services.AddSingleton<TView>().AddSingleton<TViewModel>();
	}
}
