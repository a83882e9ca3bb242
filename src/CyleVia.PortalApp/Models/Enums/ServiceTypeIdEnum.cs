/*
 * Holds the lab testing service-type id 1476, which is outside ApiTypeEnum's lists.
 */
namespace CyleVia.PortalApp.Models.Enums;

public enum ServiceTypeIdEnum
{
    LabTesting = 1476,
}
