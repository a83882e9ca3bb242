namespace CyleVia.PortalApp.Helpers;

/// <summary>
/// Shell route names of the pages that are opened by name.
/// </summary>
public static class ViewNames
{
    public const string EditInspectionPage = nameof(EditInspectionPage);
    public const string EditGuestInspectionPage = nameof(EditGuestInspectionPage);
}
