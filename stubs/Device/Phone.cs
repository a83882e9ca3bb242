// Stand-in for the phone: starts the app as Android does (MainApplication, then MainActivity),
// gives its window and pages a minimal handler, answers its alerts, action sheets and prompts, and
// takes the user's commands (see Screen for what is shown and how it is touched).
using System.Reflection;
using Android.App;
using Android.Runtime;
using CommunityToolkit.Maui.Alerts;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Handlers;

namespace Device;

public sealed class Phone
{
	const string AlertKey = "Microsoft.Maui.Controls.DisplayAlert";
	const string ActionSheetKey = "Microsoft.Maui.Controls.DisplayActionSheet";
	const string PromptKey = "Microsoft.Maui.Controls.DisplayPrompt";

	readonly List<string> notices = [];
	TaskCompletionSource<string> fileRequest;

	Phone(string dataFolder)
	{
		DataFolder = Path.GetFullPath(dataFolder);
		Loop = new MainLoop();
		Screen = new Screen(this);
	}

	public MainLoop Loop { get; }

	public Screen Screen { get; }

	public string DataFolder { get; }

	public Window Window { get; private set; }

	public IMauiContext Context { get; private set; }

	public IServiceProvider Services => IPlatformApplication.Current.Services;

	/// <summary>What the app opened in the browser, launcher or mail app, in order.</summary>
	public List<string> Opened { get; } = [];

	/// <summary>The alert, action sheet or prompt waiting for an answer.</summary>
	public Question Dialog { get; private set; }

	public bool WaitsForFile => fileRequest != null;

	/// <summary>Starts the app on a phone whose data is kept in dataFolder.</summary>
	public static async Task<Phone> Start(string dataFolder)
	{
		var phone = new Phone(dataFolder);
		DispatcherProvider.SetCurrent(phone.Loop);
		await phone.Loop.Invoke(() => { phone.Boot(); return 0; });
		await phone.Loop.Settle();
		return phone;
	}

	void Boot()
	{
		Essentials.Install(this);
		Toast.Shown += toast => Notice($"Toast: {toast.Text}");
		Snackbar.Shown += snackbar => Notice($"Snackbar: {snackbar.Text} [{snackbar.ActionButtonText}]");

		var app = Assembly.Load("CyleVia.PortalApp");
		var application = (MauiApplication)Activator.CreateInstance(app.GetType("CyleVia.PortalApp.MainApplication"), IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
		application.OnCreate();
		var activity = (Activity)Activator.CreateInstance(app.GetType("CyleVia.PortalApp.MainActivity"));
		new Instrumentation().CallActivityOnCreate(activity, null);

		Window = (Window)application.Application.Windows[0];
		Context = new MauiContext(new PhoneServices(this, application.Services));
		var handler = new PhoneWindowHandler();
		handler.SetMauiContext(Context);
		Window.Handler = handler;
		((IWindow)Window).Created();
		((IWindow)Window).Activated();
		Attach(Window.Page);
		// As on a phone, a page gets its platform view when it is pushed, before it appears.
		Window.DescendantAdded += (_, e) => Attach(e.Element);
		typeof(Window).GetMethod("SendWindowAppearing", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Window, null);
	}

	/// <summary>
	/// Carries out one command and gives the screen once the work it started has settled: screen,
	/// tap X, type X text, pick X item, open X URL, tab NAME, back, answer yes|no|text, file PATH,
	/// wait [seconds]. X is a number on the last screen, or words it shows ("quoted" when they
	/// hold spaces).
	/// </summary>
	public async Task<string> Run(string line)
	{
		line = line.Trim();
		var verb = line.Split(' ')[0].ToLowerInvariant();
		var rest = line[verb.Length..].Trim();
		var quoted = rest.StartsWith('"') && rest.IndexOf('"', 1) > 0;
		var split = quoted ? rest.IndexOf('"', 1) + 1 : rest.IndexOf(' ') is var space && space > 0 ? space : rest.Length;
		var what = rest[..split].Trim('"');
		var words = rest[split..].Trim();
		try
		{
			await Loop.Invoke(async () =>
			{
				if (verb is "tap" or "type" or "pick" or "open" && !int.TryParse(what, out _))
				{
					Screen.Render();
				}

				switch (verb)
				{
					case "screen":
						break;
					case "wait":
						await Task.Delay(TimeSpan.FromSeconds(double.TryParse(rest, out var seconds) ? seconds : 2));
						break;
					case "tap":
						await Screen.Tap(Screen.Find(rest.Trim('"')));
						break;
					case "type":
						Screen.Type(Screen.Find(what), words);
						break;
					case "pick":
						Screen.Pick(Screen.Find(what, "picker"), words);
						break;
					case "open":
						Screen.Open(Screen.Find(what, "web"), words);
						break;
					case "tab":
						await Screen.Tab(rest);
						break;
					case "back":
						await Screen.Back();
						break;
					case "answer":
						Answer(rest);
						break;
					case "file":
						GiveFile(rest);
						break;
					default:
						Notice($"Unknown command '{verb}': screen, tap, type, pick, open, tab, back, answer, file, wait, quit.");
						break;
				}
			});
		}
		catch (Exception e)
		{
			Notice("! " + (e is TargetInvocationException { InnerException: { } inner } ? inner.Message : e.Message));
		}

		await Loop.Settle(200);
		await Loop.Invoke(() => { Attach(Screen.TopPage()); return 0; });
		await Loop.Settle();
		return await Loop.Invoke(Screen.Render);
	}

	/// <summary>Shows the screen until it holds the words, or seconds have passed.</summary>
	public async Task<string> WaitFor(string words, int seconds = 30)
	{
		var end = DateTime.UtcNow.AddSeconds(seconds);
		string screen;
		while (!(screen = await Loop.Invoke(Screen.Render)).Contains(words, StringComparison.OrdinalIgnoreCase) && DateTime.UtcNow < end)
		{
			await Task.Delay(100);
		}

		return screen;
	}

	/// <summary>Gives the element and everything under it a minimal handler, as a screen would.</summary>
	public void Attach(Element element)
	{
		if (element is VisualElement visual && visual.Handler == null)
		{
			var handler = new PhoneViewHandler();
			handler.SetMauiContext(Context);
			visual.Handler = handler;
		}

		foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
		{
			Attach(child);
		}
	}

	public void Notice(string text)
	{
		lock (notices)
		{
			notices.Add(text);
		}
	}

	public List<string> TakeNotices()
	{
		lock (notices)
		{
			var taken = notices.ToList();
			notices.Clear();
			return taken;
		}
	}

	public Task<string> AskForFile()
	{
		fileRequest = new TaskCompletionSource<string>();
		return fileRequest.Task;
	}

	/// <summary>Picks the file the app asked for; an empty path cancels.</summary>
	public void GiveFile(string path)
	{
		var request = fileRequest ?? throw new InvalidOperationException("The app is not asking for a file.");
		fileRequest = null;
		request.SetResult(path);
	}

	/// <summary>Answers the dialog: yes/no (or a button's text) for an alert, a button's text for an action sheet, the text for a prompt.</summary>
	public void Answer(string answer)
	{
		var dialog = Dialog ?? throw new InvalidOperationException("No dialog is open.");
		Dialog = null;
		dialog.Answer(answer);
	}

	Task<bool> ShowAlert(Page page, AlertArguments arguments)
	{
		var dialog = new Question("Alert", arguments.Title, arguments.Message, new[] { arguments.Accept, arguments.Cancel }.Where(b => b != null).ToList());
		Dialog = dialog;
		return dialog.Result.Task.ContinueWith(t => t.Result != null && t.Result == arguments.Accept);
	}

	Task<string> ShowActionSheet(Page page, ActionSheetArguments arguments)
	{
		var buttons = arguments.Buttons.Concat(new[] { arguments.Destruction, arguments.Cancel }).Where(b => b != null).ToList();
		var dialog = new Question("Choose", arguments.Title, null, buttons);
		Dialog = dialog;
		return dialog.Result.Task;
	}

	Task<string> ShowPrompt(Page page, PromptArguments arguments)
	{
		var dialog = new Question("Prompt", arguments.Title, arguments.Message, [arguments.Accept, arguments.Cancel]) { TakesText = true };
		Dialog = dialog;
		return dialog.Result.Task;
	}

	public sealed class Question(string kind, string title, string message, List<string> buttons)
	{
		public string Kind => kind;

		public string Title => title;

		public string Message => message;

		public List<string> Buttons => buttons;

		public bool TakesText { get; init; }

		public TaskCompletionSource<string> Result { get; } = new(TaskCreationOptions.RunContinuationsAsynchronously);

		public void Answer(string answer)
		{
			var yes = answer.Equals("yes", StringComparison.OrdinalIgnoreCase);
			var no = answer.Equals("no", StringComparison.OrdinalIgnoreCase);
			if (TakesText)
			{
				Result.SetResult(no ? null : answer);
				return;
			}

			var button = buttons.FirstOrDefault(b => b.Equals(answer, StringComparison.OrdinalIgnoreCase))
				?? (yes ? buttons.FirstOrDefault() : no ? buttons.LastOrDefault() : null)
				?? throw new ArgumentException($"The dialog has no button '{answer}'.");
			Result.SetResult(button);
		}
	}

	/// <summary>The app's services, and the dialog services MAUI asks the window's context for.</summary>
	sealed class PhoneServices(Phone phone, IServiceProvider app) : IServiceProvider, IKeyedServiceProvider
	{
		public object GetService(Type serviceType) => app.GetService(serviceType);

		public object GetKeyedService(Type serviceType, object serviceKey) => serviceKey switch
		{
			AlertKey => new Func<Page, AlertArguments, Task<bool>>(phone.ShowAlert),
			ActionSheetKey => new Func<Page, ActionSheetArguments, Task<string>>(phone.ShowActionSheet),
			PromptKey => new Func<Page, PromptArguments, Task<string>>(phone.ShowPrompt),
			_ => (app as IKeyedServiceProvider)?.GetKeyedService(serviceType, serviceKey),
		};

		public object GetRequiredKeyedService(Type serviceType, object serviceKey) =>
			GetKeyedService(serviceType, serviceKey) ?? throw new InvalidOperationException($"No service {serviceType} for {serviceKey}.");
	}

	sealed class PhoneWindowHandler() : ElementHandler<IWindow, object>(new PropertyMapper<IWindow, PhoneWindowHandler>()), IWindowHandler
	{
		protected override object CreatePlatformElement() => new object();
	}

	sealed class PhoneViewHandler() : ViewHandler<IView, object>(new PropertyMapper<IView, PhoneViewHandler>())
	{
		protected override object CreatePlatformView() => new object();
	}
}
