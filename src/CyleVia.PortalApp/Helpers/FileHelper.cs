namespace CyleVia.PortalApp.Helpers;

public static class FileHelper
{
    public static string NewFileId()
    {
        return Guid.NewGuid().ToString("N");
    }

    /// <summary>
    /// The folder of a module's attachments for this month, ending with a slash, e.g. "insp/202612/".
    /// </summary>
    public static string GetAttachDirectory(string module)
    {
        return $"{module}/{DateTime.UtcNow:yyyyMM}/";
    }
}
