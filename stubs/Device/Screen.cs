// Stand-in for the phone's screen: prints what is shown (the top popup or modal page, else the
// Shell's current page and its tabs) as text, numbering what can be touched, and carries out taps,
// typing, picking, tab changes, back, web view navigation, toasts and dialogs on it.
using System.Collections;
using System.Net;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using CommunityToolkit.Maui.Views;

namespace Device;

/// <summary>
/// Render clears and refills the numbered target list, so a number passed to Find, and the Target
/// it returns, refer to the screen as it was last rendered; Render has to run again after anything
/// changes what is shown.
/// </summary>
public sealed class Screen(Phone phone)
{
	readonly ConditionalWeakTable<Element, Dictionary<object, Element>> itemViews = new();
	readonly List<Target> targets = [];
	string lastLabel;

	public sealed record Target(string Kind, Element Element, string Text, object Item = null, Element List = null);

	public IReadOnlyList<Target> Targets => targets;

	/// <summary>The page in front: the top popup, else the top modal page, else the Shell's current page.</summary>
	public Page TopPage()
	{
		if (PopupPage.Shown.Count > 0)
		{
			return PopupPage.Shown[^1];
		}

		var root = phone.Window.Page;
		var modals = root.Navigation.ModalStack;
		if (modals.Count > 0)
		{
			return modals[^1];
		}

		if (root is not Shell shell)
		{
			return root;
		}

		if (shell.CurrentPage == null && shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content)
		{
			content.GetOrCreateContent();
		}

		return shell.CurrentPage ?? shell;
	}

	/// <summary>The screen as text; numbers the elements that can be touched.</summary>
	public string Render()
	{
		targets.Clear();
		lastLabel = null;
		var page = TopPage();
		phone.Attach(page);
		var text = new StringBuilder();
		var heading = page is PopupPage ? "Popup" : string.IsNullOrWhiteSpace(page.Title) ? page.GetType().Name : page.Title;
		text.AppendLine($"=== {heading} ===");
		if (page is not PopupPage && phone.Window.Page is Shell shell && shell.Navigation.ModalStack.Count == 0 && Shell.GetTabBarIsVisible(page))
		{
			var tabs = Tabs(shell).Select(t => t == shell.CurrentItem?.CurrentItem?.CurrentItem ? $"[{t.Title}]" : t.Title);
			text.AppendLine("Tabs: " + string.Join(" | ", tabs));
		}

		foreach (var item in page.ToolbarItems)
		{
			Add(text, 0, "toolbar", item, item.Text);
		}

		Walk(page is ContentPage content ? content.Content : page, text, 0);
		if (phone.Dialog is { } dialog)
		{
			text.AppendLine($"--- {dialog.Kind}: {dialog.Title} {dialog.Message}".TrimEnd());
			text.AppendLine("    answer: " + string.Join(" | ", dialog.Buttons) + (dialog.TakesText ? " | <text>" : ""));
		}

		if (phone.WaitsForFile)
		{
			text.AppendLine("--- File picker: file PATH");
		}

		foreach (var notice in phone.TakeNotices())
		{
			text.AppendLine(notice);
		}

		return text.ToString();
	}

	public static IEnumerable<ShellContent> Tabs(Shell shell) =>
		shell.Items.SelectMany(i => i.Items).SelectMany(s => s.Items);

	void Walk(Element element, StringBuilder text, int depth, bool summarized = false)
	{
		if (element == null || element is VisualElement { IsVisible: false })
		{
			return;
		}

		var tappable = element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && element is not Label;
		if (tappable)
		{
			Add(text, depth, "tap", element, Summary(element));
			depth++;
			summarized = true;
		}

		switch (element)
		{
			case Label label:
				var words = LabelText(label);
				if (!string.IsNullOrWhiteSpace(words))
				{
					lastLabel = words.Trim(' ', '*');
					if (label.GestureRecognizers.OfType<TapGestureRecognizer>().Any())
					{
						Add(text, depth, "tap", label, words);
					}
					else if (!summarized)
					{
						Line(text, depth, words);
					}
				}

				return;
			case Button button:
				Add(text, depth, "button", button, (button.Text + (button.IsEnabled ? "" : " (disabled)")).Trim());
				return;
			case ImageButton imageButton:
				Add(text, depth, "button", imageButton, $"image {Source(imageButton.Source)}");
				return;
			case Entry entry:
				Add(text, depth, "entry", entry, $"{Name(entry.Placeholder)}: {(entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text)}{(entry.IsReadOnly ? " (read-only)" : "")}");
				return;
			case Editor editor:
				Add(text, depth, "entry", editor, $"{Name(editor.Placeholder)}: {editor.Text}");
				return;
			case SearchBar search:
				Add(text, depth, "entry", search, $"search {search.Placeholder}: {search.Text}");
				return;
			case Picker picker:
				Add(text, depth, "picker", picker, $"{Name(picker.Title)}: {picker.SelectedItem switch { null => "-", _ => picker.Items.ElementAtOrDefault(picker.SelectedIndex) }} ({string.Join(" | ", picker.Items)})");
				return;
			case DatePicker date:
				Add(text, depth, "date", date, $"date {date.Date:yyyy-MM-dd}");
				return;
			case CheckBox check:
				Add(text, depth, "check", check, check.IsChecked ? "[x]" : "[ ]");
				return;
			case Switch toggle:
				Add(text, depth, "check", toggle, toggle.IsToggled ? "(on)" : "(off)");
				return;
			case RadioButton radio:
				Add(text, depth, "check", radio, $"({(radio.IsChecked ? "o" : " ")}) {radio.Content}");
				return;
			case WebView web:
				Add(text, depth, "web", web, $"web {(web.Source as UrlWebViewSource)?.Url}");
				return;
			case Image image:
				Line(text, depth, $"(image {Source(image.Source)})");
				return;
			case ActivityIndicator busy:
				if (busy.IsRunning)
				{
					Line(text, depth, "(busy)");
				}

				return;
			case ItemsView items:
				WalkItems(items, items.ItemsSource, items.ItemTemplate, text, depth);
				return;
			case ListView list:
				WalkItems(list, list.ItemsSource, list.ItemTemplate, text, depth);
				return;
			case TableView table:
				foreach (var section in table.Root)
				{
					if (!string.IsNullOrWhiteSpace(section.Title))
					{
						Line(text, depth, section.Title);
					}

					foreach (var cell in section)
					{
						WalkCell(cell, text, depth);
					}
				}

				return;
		}

		foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>())
		{
			Walk(child, text, depth, summarized);
		}
	}

	void WalkCell(Cell cell, StringBuilder text, int depth)
	{
		switch (cell)
		{
			case ViewCell { View: { } view } when cell.IsEnabled:
				Walk(view, text, depth);
				break;
			case ViewCell { View: { } disabled }:
				Line(text, depth, Summary(disabled) + " (disabled)");
				break;
			case TextCell textCell:
				Add(text, depth, "cell", textCell, $"{textCell.Text} {textCell.Detail}".Trim());
				break;
		}
	}

	void WalkItems(Element list, IEnumerable source, DataTemplate template, StringBuilder text, int depth)
	{
		var views = itemViews.GetOrCreateValue(list);
		var count = 0;
		// Every item in the source gets a view built and walked, with none left out for being
		// off-screen, unlike a MAUI CollectionView or ListView, which creates views only for the
		// rows in view.
		foreach (var item in source ?? Array.Empty<object>())
		{
			count++;
			if (!views.TryGetValue(item, out var view))
			{
				var chosen = template is DataTemplateSelector selector ? selector.SelectTemplate(item, list) : template;
				var content = chosen?.CreateContent() ?? new Label { Text = item?.ToString() };
				view = content as Element;
				view.BindingContext = item;
				view.Parent = list;
				views[item] = view;
			}

			var selectable = list is SelectableItemsView { SelectionMode: not SelectionMode.None } || list is ListView;
			if (selectable)
			{
				Add(text, depth, "item", view, Summary(view), item, list);
			}

			if (view is Cell cell)
			{
				WalkCell(cell, text, depth + (selectable ? 1 : 0));
			}
			else
			{
				Walk(view, text, depth + (selectable ? 1 : 0), selectable);
			}
		}

		if (count == 0 && list is ItemsView { EmptyView: string empty })
		{
			Line(text, depth, empty);
		}

		// A real CollectionView runs RemainingItemsThresholdReachedCommand when scrolling nears
		// the end of the list; here it runs only when the "more..." target is tapped.
		if (count > 0 && list is ItemsView { RemainingItemsThreshold: >= 0 } more && more.RemainingItemsThresholdReachedCommand != null)
		{
			Add(text, depth, "more", more, "more...");
		}
	}

	void Add(StringBuilder text, int depth, string kind, Element element, string words, object item = null, Element list = null)
	{
		targets.Add(new Target(kind, element, words, item, list));
		text.Append(new string(' ', depth * 2)).AppendLine($"[{targets.Count}] {words}");
	}

	/// <summary>A field or picker is named by its placeholder or title, else by the label shown above it.</summary>
	string Name(string placeholder) => string.IsNullOrWhiteSpace(placeholder) ? lastLabel : placeholder;

	static void Line(StringBuilder text, int depth, string words) => text.Append(new string(' ', depth * 2)).AppendLine(words);

	/// <summary>A label's text as shown: its spans joined, or an HTML label's text without its tags.</summary>
	static string LabelText(Label label) =>
		label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text))
		: label.TextType == TextType.Html && label.Text != null ? WebUtility.HtmlDecode(Regex.Replace(label.Text, "<[^>]*>", "")) : label.Text;

	/// <summary>The first words shown inside an element.</summary>
	static string Summary(Element element)
	{
		if (element is VisualElement { IsVisible: false })
		{
			return "";
		}

		var words = element switch
		{
			Label label => LabelText(label),
			Button button => button.Text,
			Entry entry => entry.Text ?? entry.Placeholder,
			_ => null,
		};
		if (!string.IsNullOrWhiteSpace(words))
		{
			return words.Trim();
		}

		var parts = ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().Select(Summary).Where(s => s.Length > 0);
		var joined = string.Join(" ", parts);
		return joined.Length > 80 ? joined[..80] + "..." : joined;
	}

	static string Source(ImageSource source) => source switch
	{
		FileImageSource file => file.File,
		UriImageSource uri => uri.Uri?.ToString(),
		_ => source?.ToString(),
	};

	/// <summary>The target by its number or, failing that, the first whose text contains the words.</summary>
	public Target Find(string what, string kind = null)
	{
		if (int.TryParse(what, out var number) && number >= 1 && number <= targets.Count)
		{
			return targets[number - 1];
		}

		var found = targets.Where(t => kind == null || t.Kind == kind).ToList();
		return found.FirstOrDefault(t => t.Text.Equals(what, StringComparison.OrdinalIgnoreCase))
			?? found.FirstOrDefault(t => t.Text.Contains(what, StringComparison.OrdinalIgnoreCase))
			?? throw new ArgumentException($"Nothing on the screen is '{what}'.");
	}

	public async Task Tap(Target target)
	{
		switch (target.Element)
		{
			case Button button when button.IsEnabled:
				button.SendClicked();
				break;
			case ImageButton imageButton:
				imageButton.SendClicked();
				break;
			case CheckBox check:
				check.IsChecked = !check.IsChecked;
				break;
			case Switch toggle:
				toggle.IsToggled = !toggle.IsToggled;
				break;
			case RadioButton radio:
				radio.IsChecked = true;
				break;
			case ToolbarItem toolbar:
				((IMenuItemController)toolbar).Activate();
				break;
			case TextCell cell:
				typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(cell, null);
				break;
			case View view when target.Kind == "item":
				Select(target);
				break;
			case ItemsView more when target.Kind == "more":
				more.RemainingItemsThresholdReachedCommand.Execute(more.RemainingItemsThresholdReachedCommandParameter);
				break;
			case View view:
				// A touch on what takes no taps itself (a read-only field) goes to the nearest element around it that does.
				while (view is not Entry { IsReadOnly: false } && !view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() && view.Parent is View around)
				{
					view = around;
				}

				foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
				{
					typeof(TapGestureRecognizer).GetMethods(BindingFlags.Instance | BindingFlags.NonPublic).First(m => m.Name == "SendTapped")
						.Invoke(tap, [view, null]);
				}

				break;
			default:
				throw new ArgumentException($"'{target.Text}' cannot be tapped.");
		}

		await Task.CompletedTask;
	}

	void Select(Target target)
	{
		switch (target.List)
		{
			case SelectableItemsView { SelectionMode: SelectionMode.Multiple } multiple:
				if (!multiple.SelectedItems.Remove(target.Item))
				{
					multiple.SelectedItems.Add(target.Item);
				}

				break;
			case SelectableItemsView single:
				single.SelectedItem = target.Item;
				break;
			case ListView list:
				list.SelectedItem = target.Item;
				list.NotifyRowTapped(list.ItemsSource.Cast<object>().ToList().IndexOf(target.Item), target.Element as Cell);
				break;
		}
	}

	public void Type(Target target, string words)
	{
		switch (target.Element)
		{
			// The whole text is set at once, so TextChanged fires once rather than once per key as
			// with a keyboard, and Completed is always sent as though the return key had been
			// pressed.
			case Entry entry:
				entry.Text = words;
				entry.SendCompleted();
				break;
			case Editor editor:
				editor.Text = words;
				break;
			case SearchBar search:
				search.Text = words;
				search.OnSearchButtonPressed();
				break;
			case DatePicker date:
				date.Date = DateTime.Parse(words);
				break;
			default:
				throw new ArgumentException($"'{target.Text}' takes no text.");
		}
	}

	public void Pick(Target target, string choice)
	{
		var picker = target.Element as Picker ?? throw new ArgumentException($"'{target.Text}' is not a picker.");
		var items = picker.Items.ToList();
		var index = items.FindIndex(i => i.Equals(choice, StringComparison.OrdinalIgnoreCase));
		picker.SelectedIndex = index >= 0 ? index : items.FindIndex(i => i.Contains(choice, StringComparison.OrdinalIgnoreCase)) is var near && near >= 0
			? near : throw new ArgumentException($"'{target.Text}' has no item '{choice}'.");
	}

	public void Open(Target target, string url)
	{
		var web = target.Element as WebView ?? throw new ArgumentException($"'{target.Text}' is not a web view.");
		var controller = (IWebViewController)web;
		var navigating = new WebNavigatingEventArgs(WebNavigationEvent.NewPage, web.Source, url);
		controller.SendNavigating(navigating);
		if (!navigating.Cancel)
		{
			web.Source = url;
			// No page is loaded: once Navigating is not cancelled, Navigated always reports
			// Success for the new URL, while a real WebView reports the outcome of the actual
			// load.
			controller.SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, web.Source, url, WebNavigationResult.Success));
		}
	}

	public async Task Tab(string title)
	{
		var shell = phone.Window.Page as Shell ?? throw new InvalidOperationException("The app has no tabs.");
		var tab = Tabs(shell).FirstOrDefault(t => t.Title.Equals(title, StringComparison.OrdinalIgnoreCase))
			?? throw new ArgumentException($"There is no tab '{title}'.");
		await shell.GoToAsync("//" + tab.Route);
	}

	public async Task Back()
	{
		var page = TopPage();
		if (page.SendBackButtonPressed())
		{
			return;
		}

		if (page.Navigation.ModalStack.Count > 0)
		{
			await page.Navigation.PopModalAsync();
		}
		else if (phone.Window.Page is Shell shell && !shell.SendBackButtonPressed())
		{
			phone.Notice("(back: already at the start)");
		}
	}
}
