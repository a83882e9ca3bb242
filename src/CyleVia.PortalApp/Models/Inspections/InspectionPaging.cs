/*
 * Adds no members; it only fixes HttpPageResult's item type to InspectionList.
 */
using CyleVia.PortalApp.Services;

namespace CyleVia.PortalApp.Models.Inspections
{
    public class InspectionPaging : HttpPageResult<InspectionList>
    {
    }
}
