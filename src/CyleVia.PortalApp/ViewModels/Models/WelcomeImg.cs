/*
 * Holds one image URL, which Newtonsoft.Json reads and writes under the key imageUrl.
 */
using Newtonsoft.Json;

namespace CyleVia.PortalApp.ViewModels.Models
{
    public class WelcomeImg
    {
        public WelcomeImg(string imgUrl) 
        {
            ImageUrl = imgUrl;
        }

        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }
    }
}
