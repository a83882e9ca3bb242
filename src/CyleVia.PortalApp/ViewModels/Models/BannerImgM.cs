/*
 * Plain data record for one banner tile: image names, a relative link path, caption text and a Tag
 * string.
 */
namespace CyleVia.PortalApp.ViewModels.Models
{
    public class BannerImgM
    {

        public string ImageUrl { get; set; }
        public string ImageUrl2 { get; set; }
        public string JumpToUrl { get; set; }

        public string Title {  get; set; }
        public string Desc { get; set; }
        public string Tag { get; set; }
    }
}
