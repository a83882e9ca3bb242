// Stand-in for the VControl library's VTimeLine: a vertical list (BindableLayout) of the ItemsSource entries, each
// read by binding as Title (in TitleColor), Details and Date, with a marker for its Type (None: not reached).
using System.Collections;
using System.Globalization;

namespace VControl.Controls;

public class VTimeLine : ContentView
{
    public static readonly BindableProperty ItemsSourceProperty = Tap.Property<VTimeLine, IEnumerable>(nameof(ItemsSource), changed: (v, n) => BindableLayout.SetItemsSource(v._list, n));
    // The items the app gives carry no remark, so IsShowRemark has nothing to show or hide.
    public static readonly BindableProperty IsShowRemarkProperty = Tap.Property<VTimeLine, bool>(nameof(IsShowRemark), true);

    readonly VerticalStackLayout _list = new() { Spacing = 8 };

    public VTimeLine()
    {
        BindableLayout.SetItemTemplate(_list, new DataTemplate(() =>
        {
            var marker = new Label { VerticalOptions = LayoutOptions.Start };
            marker.SetBinding(Label.TextProperty, new Binding("Type", converter: new Marker()));
            var title = new Label { FontAttributes = FontAttributes.Bold };
            title.SetBinding(Label.TextProperty, new Binding("Title"));
            title.SetBinding(Label.TextColorProperty, new Binding("TitleColor"));
            var details = new Label { FontSize = 12 };
            details.SetBinding(Label.TextProperty, new Binding("Details"));
            var date = new Label { FontSize = 12 };
            date.SetBinding(Label.TextProperty, new Binding("Date"));
            var row = new Grid { ColumnDefinitions = { new(GridLength.Auto), new(GridLength.Star) }, ColumnSpacing = 8 };
            row.Add(marker, 0);
            row.Add(new VerticalStackLayout { title, details, date }, 1);
            return row;
        }));
        Content = _list;
    }

    public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
    public bool IsShowRemark { get => (bool)GetValue(IsShowRemarkProperty); set => SetValue(IsShowRemarkProperty, value); }

    sealed class Marker : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is TimeLineItemType.None or null ? "○" : "●";

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
