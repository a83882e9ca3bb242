using System.Globalization;
using System.Linq.Expressions;

namespace CyleVia.PortalApp.Core.Views;

/// <summary>
/// Two brushes for a state: Create gives TrueBrush for true and FalseBrush for false (e.g. a
/// label dimmed while a request runs).
/// </summary>
public class BrushValueConverterSet
{
    public Brush TrueBrush { get; set; } = new SolidColorBrush(Colors.Gray);

    public Brush FalseBrush { get; set; } = new SolidColorBrush(Colors.Black);

    public Brush Create(bool value) => value ? TrueBrush : FalseBrush;
}

/// <summary>
/// Value converters made from a function.
/// </summary>
public static class FuncConverter
{
    public static IValueConverter Create<TSource, TDest>(Func<TSource, TDest> convert) => new Converter<TSource, TDest>(convert);

    sealed class Converter<TSource, TDest>(Func<TSource, TDest> convert) : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is TSource source ? convert(source) : default(TDest);

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}

/// <summary>
/// Binding shorthands for views built in code: a property path, or a property read from the
/// BindingContext (e.g. m => m.IsBusy), with an optional converter or convert function.
/// </summary>
public static class BindExtensions
{
    static readonly BindableProperty foregroundProperty = BindableProperty.CreateAttached("Foreground", typeof(Brush), typeof(VisualElement), null,
        propertyChanged: (b, o, n) =>
        {
            if (n is SolidColorBrush brush)
            {
                switch (b)
                {
                    case Label label: label.TextColor = brush.Color; break;
                    case Button button: button.TextColor = brush.Color; break;
                }
            }
        });

    extension(VisualElement)
    {
        /// <summary>
        /// The text colour of a label or button, given as a brush.
        /// </summary>
        public static BindableProperty ForegroundProperty => foregroundProperty;
    }

    public static TBindable Bind<TBindable>(this TBindable bindable, BindableProperty targetProperty, string path, IValueConverter converter = null) where TBindable : BindableObject
    {
        bindable.SetBinding(targetProperty, new Binding(path, converter: converter));
        return bindable;
    }

    public static TBindable Bind<TBindable, TSource, TProperty>(this TBindable bindable, BindableProperty targetProperty, Expression<Func<TSource, TProperty>> getter, IValueConverter converter = null) where TBindable : BindableObject
        => bindable.Bind(targetProperty, PathOf(getter), converter);

    public static TBindable Bind<TBindable, TSource, TProperty, TDest>(this TBindable bindable, BindableProperty targetProperty, Expression<Func<TSource, TProperty>> getter, Func<TProperty, TDest> convert = null, Func<TProperty, TDest> converter = null) where TBindable : BindableObject
        => bindable.Bind(targetProperty, PathOf(getter), (convert ?? converter) is { } f ? FuncConverter.Create(f) : null);

    static string PathOf<TSource, TProperty>(Expression<Func<TSource, TProperty>> getter)
    {
        var names = new Stack<string>();
        for (var e = getter.Body is UnaryExpression u ? u.Operand : getter.Body; e is MemberExpression m; e = m.Expression)
        {
            names.Push(m.Member.Name);
        }

        return names.Count == 0 ? "." : string.Join(".", names);
    }
}
