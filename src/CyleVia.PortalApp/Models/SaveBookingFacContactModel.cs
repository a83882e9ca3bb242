/*
 * Plain settable data holder for one contact's email, id, name, telephone and mobile, all kept as
 * unvalidated strings.
 */
namespace CyleVia.PortalApp.Models
{
    public class SaveBookingFacContactModel
    {
        public string FactoryEmail { get; set; }
        public string ContactID { get; set; }
        public string FactoryContactName { get; set; }
        public string FactoryTel { get; set; }
        public string FactoryMobile { get; set; }
    }
}
