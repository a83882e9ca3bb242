namespace CyleVia.PortalApp.Views.Orders;

/// <summary>
/// Shows the decision e-mail that OrderDecisionEmailVm previews: route "EmailPage" with the query
/// keys to, cc, bcc, subject and content (Shell decodes them).
/// </summary>
[QueryProperty(nameof(To), "to")]
[QueryProperty(nameof(Cc), "cc")]
[QueryProperty(nameof(Bcc), "bcc")]
[QueryProperty(nameof(Subject), "subject")]
[QueryProperty(nameof(Body), "content")]
public partial class EmailPage : ContentPage
{
    private string _to, _cc, _bcc, _subject, _content;

    public EmailPage()
    {
        InitializeComponent();
    }

    public string To { get => _to; set { _to = value; OnPropertyChanged(); } }

    public string Cc { get => _cc; set { _cc = value; OnPropertyChanged(); } }

    public string Bcc { get => _bcc; set { _bcc = value; OnPropertyChanged(); } }

    public string Subject { get => _subject; set { _subject = value; OnPropertyChanged(); } }

    public string Body { get => _content; set { _content = value; OnPropertyChanged(); } }

    private async void TopAppBar_NavigationClicked(object sender, EventArgs e)
    {
        await Shell.Current.GoToAsync("..");
    }
}
