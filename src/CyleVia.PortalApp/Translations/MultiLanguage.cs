namespace CyleVia.PortalApp.Translations;

/// <summary>
/// The words the guest booking page shows; the app is English only.
/// </summary>
public static class MultiLanguage
{
    public static class Language
    {
        public static class Words
        {
            public const string ProcessingLog = "Processing Log";
            public const string RemarksSpecicIns = "Remarks";
            public const string PhotosSpecicIns = "Photos";
        }
    }
}
