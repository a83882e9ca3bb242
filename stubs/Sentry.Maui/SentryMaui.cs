// Stand-in for Sentry.Maui's SentryMauiOptions and UseSentry: builds the options and initialises the served
// Sentry SDK only for a real DSN; with the template's placeholder DSN the SDK stays uninitialised, so every
// SentrySdk call is a no-op (there is no network here).
namespace Sentry.Maui;

public class SentryMauiOptions : SentryOptions
{
}

public static class SentryMauiAppBuilderExtensions
{
	const string PlaceholderKey = "YOUR_SENTRY_PUBLIC_KEY";

	public static MauiAppBuilder UseSentry(this MauiAppBuilder builder, Action<SentryMauiOptions> configureOptions)
	{
		var options = new SentryMauiOptions();
		configureOptions?.Invoke(options);
		if (!string.IsNullOrWhiteSpace(options.Dsn) && !options.Dsn.Contains(PlaceholderKey))
			SentrySdk.Init(options);
		return builder;
	}
}
