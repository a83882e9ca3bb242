namespace CyleVia.PortalApp.Models.Inspections;

public class GetInspOldPageInput
{
}
