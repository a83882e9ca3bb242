// Stand-in for CommunityToolkit.Maui's alerts (Toast, Snackbar and their Core types). There is no platform to
// draw them: Show raises the static Shown event (the hook the device stand-in subscribes to, to print the
// toast or snackbar on its screen) and completes.
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Core
{
	public enum ToastDuration
	{
		Short,
		Long
	}

	public interface IToast
	{
		Task Show(CancellationToken token = default);
	}

	public interface ISnackbar
	{
		Task Show(CancellationToken token = default);
	}

	public class SnackbarOptions
	{
		public Color BackgroundColor { get; set; }
		public Color TextColor { get; set; }
		public Color ActionButtonTextColor { get; set; }
		public CornerRadius CornerRadius { get; set; }
		public Microsoft.Maui.Font Font { get; set; }
		public Microsoft.Maui.Font ActionButtonFont { get; set; }
		public double CharacterSpacing { get; set; }
	}
}

namespace CommunityToolkit.Maui.Alerts
{
	public class Toast : IToast
	{
		/// <summary>Device hook: raised with each toast when it is shown.</summary>
		public static event Action<Toast> Shown;

		public string Text { get; private init; }
		public ToastDuration Duration { get; private init; }
		public double TextSize { get; private init; }

		public static IToast Make(string message, ToastDuration duration = ToastDuration.Short, double textSize = 14) =>
			new Toast { Text = message, Duration = duration, TextSize = textSize };

		public Task Show(CancellationToken token = default)
		{
			token.ThrowIfCancellationRequested();
			Shown?.Invoke(this);
			return Task.CompletedTask;
		}
	}

	public class Snackbar : ISnackbar
	{
		/// <summary>Device hook: raised with each snackbar when it is shown.</summary>
		public static event Action<Snackbar> Shown;

		public string Text { get; private init; }
		/// <summary>Run when the action button is tapped; null means the button only dismisses.</summary>
		public Action Action { get; private init; }
		public string ActionButtonText { get; private init; }
		public TimeSpan Duration { get; private init; }
		public SnackbarOptions VisualOptions { get; private init; }
		public IView Anchor { get; private init; }

		public static ISnackbar Make(string message, Action action = null, string actionButtonText = "OK",
			TimeSpan? duration = null, SnackbarOptions visualOptions = null, IView anchor = null) =>
			new Snackbar
			{
				Text = message,
				Action = action,
				ActionButtonText = actionButtonText,
				Duration = duration ?? TimeSpan.FromSeconds(3),
				VisualOptions = visualOptions ?? new SnackbarOptions(),
				Anchor = anchor
			};

		public Task Show(CancellationToken token = default)
		{
			token.ThrowIfCancellationRequested();
			Shown?.Invoke(this);
			return Task.CompletedTask;
		}
	}
}
