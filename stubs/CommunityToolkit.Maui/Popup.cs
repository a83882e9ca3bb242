// Stand-in for CommunityToolkit.Maui's v1 popup API (Popup, PopupExtensions.ShowPopupAsync, the Opened/Closed
// event args): a popup is shown on a page of its own (PopupPage) laid over the current page, as the
// toolkit's popup window is, so the page under it neither disappears nor appears again; the task of
// ShowPopupAsync completes with the result when the popup is closed.
using CommunityToolkit.Maui.Core;

namespace CommunityToolkit.Maui.Core
{
	public class PopupOpenedEventArgs : EventArgs
	{
	}

	public class PopupClosedEventArgs(object result, bool wasDismissedByTappingOutsideOfPopup) : EventArgs
	{
		public object Result { get; } = result;
		public bool WasDismissedByTappingOutsideOfPopup { get; } = wasDismissedByTappingOutsideOfPopup;
	}
}

namespace CommunityToolkit.Maui.Views
{
	[ContentProperty(nameof(Content))]
	public class Popup : Element, IResourcesProvider
	{
		public static readonly BindableProperty ContentProperty =
			BindableProperty.Create(nameof(Content), typeof(View), typeof(Popup), propertyChanged: OnContentChanged);

		ResourceDictionary resources;
		TaskCompletionSource<object> result;

		public event EventHandler<PopupOpenedEventArgs> Opened;
		public event EventHandler<PopupClosedEventArgs> Closed;

		public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
		public Size Size { get; set; }
		public Color Color { get; set; } = Colors.White;
		public bool CanBeDismissedByTappingOutsideOfPopup { get; set; } = true;
		public object ResultWhenUserTapsOutsideOfPopup { get; set; }

		public ResourceDictionary Resources { get => resources ??= new ResourceDictionary(); set => resources = value; }
		bool IResourcesProvider.IsResourcesCreated => resources != null;

		/// <summary>The modal page showing this popup, or null while it is not shown.</summary>
		public PopupPage Host { get; private set; }

		static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
		{
			var popup = (Popup)bindable;
			if (oldValue is View old && old.Parent == popup)
				popup.RemoveLogicalChild(old);
			if (newValue is View view && popup.Host == null)
				popup.AddLogicalChild(view);
		}

		internal async Task<object> ShowAsync(Page page, CancellationToken token)
		{
			token.ThrowIfCancellationRequested();
			result = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
			var done = result.Task;
			await OnMainThread(async () =>
			{
				if (Content != null)
					RemoveLogicalChild(Content);
				Host = new PopupPage(this) { Parent = page };
				PopupPage.Shown.Add(Host);
				Opened?.Invoke(this, new PopupOpenedEventArgs());
				await Task.CompletedTask;
			});
			return await done.WaitAsync(token);
		}

		public void Close(object result = null) => _ = CloseAsync(result);

		public Task CloseAsync(object result = null, CancellationToken token = default) => CloseAsync(result, false, token);

		/// <summary>What a tap outside the popup (or the back button) does: closes it with
		/// ResultWhenUserTapsOutsideOfPopup unless CanBeDismissedByTappingOutsideOfPopup is false.</summary>
		public Task DismissByTappingOutsideAsync() =>
			CanBeDismissedByTappingOutsideOfPopup ? CloseAsync(ResultWhenUserTapsOutsideOfPopup, true, default) : Task.CompletedTask;

		async Task CloseAsync(object value, bool tappedOutside, CancellationToken token)
		{
			token.ThrowIfCancellationRequested();
			var host = Host;
			if (host == null)
				return; // not shown: nothing to close
			Host = null;
			await OnMainThread(() => RemoveHostAsync(host));
			Closed?.Invoke(this, new PopupClosedEventArgs(value, tappedOutside));
			result.TrySetResult(value);
		}

		// Navigation and the element tree are touched on the UI thread only.
		Task OnMainThread(Func<Task> work) =>
			Dispatcher?.IsDispatchRequired == true ? Dispatcher.DispatchAsync(work) : work();

		Task RemoveHostAsync(PopupPage host)
		{
			PopupPage.Shown.Remove(host);
			host.Content = null;
			if (Content != null)
				AddLogicalChild(Content);
			return Task.CompletedTask;
		}
	}

	/// <summary>The page a shown popup lives on; Popup gives the popup it shows, Shown the popups on
	/// screen, the top one last (the device's hook).</summary>
	public class PopupPage : ContentPage
	{
		public static List<PopupPage> Shown { get; } = [];

		public PopupPage(Popup popup)
		{
			Popup = popup;
			BackgroundColor = popup.Color;
			SetBinding(BindingContextProperty, new Binding(nameof(BindingContext), source: popup));
			if (((IResourcesProvider)popup).IsResourcesCreated)
				Resources = popup.Resources;
			Content = popup.Content;
		}

		public Popup Popup { get; }

		// Android's back button acts like a tap outside the popup.
		protected override bool OnBackButtonPressed()
		{
			_ = Popup.DismissByTappingOutsideAsync();
			return true;
		}
	}

	public static class PopupExtensions
	{
		public static Task<object> ShowPopupAsync(this Page page, Popup popup, CancellationToken token = default) =>
			popup.ShowAsync(page, token);
	}
}
