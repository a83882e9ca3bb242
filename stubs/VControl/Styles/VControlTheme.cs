// Stand-in for the VControl library's theme dictionary: the colors and styles the app reads from it, as plain values.
namespace VControl.Styles;

public class VControlTheme : ResourceDictionary
{
    public VControlTheme()
    {
        var primary = Color.FromArgb("#1565C0");
        var onSurface = Color.FromArgb("#1C1B1F");
        Add("Primary", primary);
        Add("OnSurface", onSurface);
        Add("PrimaryContainer", Color.FromArgb("#D6E3FF"));
        Add("OnPrimaryContainer", Color.FromArgb("#001B3E"));
        Add("SecondaryContainer", Color.FromArgb("#DAE2F9"));
        Add("Gray550", Color.FromArgb("#6E6E6E"));
        Add("Gray170", Color.FromArgb("#D4D4D4"));
        Add("White", Colors.White);

        Add("TextButton", new Style(typeof(Button))
        {
            Setters =
            {
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
                new Setter { Property = Button.TextColorProperty, Value = primary },
            }
        });
        Add("OutlinedButton", new Style(typeof(Button))
        {
            Setters =
            {
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Colors.Transparent },
                new Setter { Property = Button.TextColorProperty, Value = primary },
                new Setter { Property = Button.BorderColorProperty, Value = primary },
                new Setter { Property = Button.BorderWidthProperty, Value = 1d },
            }
        });
        Add("CardDetailLabel", new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.FontSizeProperty, Value = 12d },
                new Setter { Property = Label.TextColorProperty, Value = onSurface },
            }
        });
    }
}
