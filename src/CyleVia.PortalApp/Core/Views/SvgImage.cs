namespace CyleVia.PortalApp.Core.Views;

/// <summary>
/// An icon image whose ImageSource takes an ImageSource or an image file name.
/// </summary>
public class SvgImage : Image
{
    public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(nameof(ImageSource), typeof(object), typeof(SvgImage),
        propertyChanged: (b, o, n) => ((SvgImage)b).Source = n as Microsoft.Maui.Controls.ImageSource ?? (n is string file ? Microsoft.Maui.Controls.ImageSource.FromFile(file) : null));

    public object ImageSource
    {
        get => GetValue(ImageSourceProperty);
        set => SetValue(ImageSourceProperty, value);
    }
}
