// Stand-in for CommunityToolkit.Maui's AvatarView: a rounded Border showing a text (initials or an icon glyph).
using Microsoft.Maui.Controls.Shapes;

namespace CommunityToolkit.Maui.Views;

/// <summary>
/// Draws a Border whose RoundRectangle stroke follows CornerRadius, holding a centered Label whose
/// text, color, size and font are bound to this view's properties. The constructor builds the first
/// shape because the changed callback runs only when CornerRadius changes.
/// </summary>
public class AvatarView : Border
{
	public static readonly BindableProperty TextProperty =
		BindableProperty.Create(nameof(Text), typeof(string), typeof(AvatarView), string.Empty);
	public static readonly BindableProperty TextColorProperty =
		BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(AvatarView), Colors.Black);
	public static readonly BindableProperty FontSizeProperty =
		BindableProperty.Create(nameof(FontSize), typeof(double), typeof(AvatarView), 14d);
	public static readonly BindableProperty FontFamilyProperty =
		BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(AvatarView));
	public static readonly BindableProperty CornerRadiusProperty =
		BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(AvatarView), new CornerRadius(24),
			propertyChanged: (b, _, v) => ((AvatarView)b).StrokeShape = new RoundRectangle { CornerRadius = (CornerRadius)v });

	public AvatarView()
	{
		StrokeShape = new RoundRectangle { CornerRadius = CornerRadius };
		var label = new Label { HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
		label.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
		label.SetBinding(Label.TextColorProperty, new Binding(nameof(TextColor), source: this));
		label.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
		label.SetBinding(Label.FontFamilyProperty, new Binding(nameof(FontFamily), source: this));
		Content = label;
	}

	public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
	public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
	public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
	public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
	public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
}
