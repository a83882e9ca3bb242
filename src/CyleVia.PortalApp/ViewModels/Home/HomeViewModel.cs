/*
 * Holds the home page's fixed banner data and the command that opens a banner's link. Four lists
 * of BannerImgM are built inline, and the toolkit's source generator exposes them as bindable
 * properties, so a view can bind carousels and lists straight to them. When a tile is tapped, its
 * relative JumpToUrl goes to the generated GoUri command. That command prefixes the site root and
 * hands the full address to CommonHelper.GoUri. OurServicesDataTemplateSelector reads each item's
 * Tag to pick one of three templates for the services list.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Helper;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.ViewModels.Models;
using CyleVia.PortalApp.Services.User;

namespace CyleVia.PortalApp.ViewModels.Home;

public partial class HomeViewModel : ViewModelBase
{
    /// <summary>
    /// Site root put in front of every relative JumpToUrl; the paths in the lists already start
    /// with a slash, so no separator is added.
    /// </summary>
    private readonly string domain = "https://www.v-trust.example";

    /// <summary>
    /// The toolkit generates a CarouselImages property from this field that raises change
    /// notification only when the list is replaced; adding or removing items in place raises none.
    /// </summary>
    [ObservableProperty]
    public List<BannerImgM> _carouselImages = new List<BannerImgM>()
    {
        new BannerImgM{JumpToUrl="/en/our-network" ,ImageUrl="carousel.jpg" ,Title="Our Network",Desc="The Biggest Product Inspection Company in Asia Using Full-Time Inspectors ONLY."},

        new BannerImgM{JumpToUrl= "/en/our-services/laboratory-testing/our-labs-in-china",ImageUrl="carousel2.jpg" ,Title="Our Lab",Desc="Fully Accredited In-house Laboratory."},

        new BannerImgM{JumpToUrl= "/en/why-v-trust/v-trust-reviews-and-testimonials",ImageUrl="carousel4.jpg" ,Title="Our Clients",Desc="Endorsements from 13,000 International Brands and Buyers."},

        new BannerImgM{JumpToUrl= "/en/about-us/our-video",ImageUrl="carousel3.jpg" ,Title="V-Trust Video",Desc="Hard-Working and Passionate Team."},

        new BannerImgM{JumpToUrl= "/en/about-us/v-trust-profile",ImageUrl="carousel5.jpg" ,Title="V-Trust",Desc="V-Trust, Helping Buyers Sleep Better!™."},

        new BannerImgM{JumpToUrl= "/en/about-us/our-video/seasons-greetings",ImageUrl="carousel6.jpg" ,Title="Season’s greetings",Desc="Season’s greetings from V-Trust"}
     };

    [ObservableProperty]
    public List<BannerImgM> _aboutUsList = new List<BannerImgM>()
    {
        new BannerImgM{JumpToUrl="/en/about-us/our-video/v-trust-office-tour" ,ImageUrl="office_tour.jpg" ,Title="Office Tour", Desc="A quick visit to V-Trust head office."},

         new BannerImgM{JumpToUrl="/en/about-us/our-video/v-trust-corporate-song" ,ImageUrl="song.jpg" ,Title="Song of V-Trust", Desc="V-Trust self-produced corporate song \"Let Me Be Your Knight\"."},

         new BannerImgM{JumpToUrl="/en/about-us/our-team" ,ImageUrl="our_team.jpg" ,Title="Our Team",Desc="V-Trust team is well trained, reliable and experienced."},

         new BannerImgM{JumpToUrl="/en/why-v-trust/reasons-to-use-v-trust" ,ImageUrl="why_us.jpg",Title="Why Us", Desc="Reasons to Use V-Trust"},

         new BannerImgM{JumpToUrl="/en/our-network" ,ImageUrl="our_network.jpg",Title="Our Network", Desc="V-Trust 600+  employees provide services in 10 Asian countries."},

         new BannerImgM{ JumpToUrl="/en/why-v-trust/v-trust-reviews-and-testimonials", ImageUrl="testimonials.jpg",Title="Testimonials", Desc="13,000 clients' endorsements"}
    };

    /// <summary>
    /// Tag picks the template through OurServicesDataTemplateSelector: Left and Right alternate the
    /// layout, and the untagged fourth entry, with an empty ImageUrl2 and no title, falls to the
    /// default template.
    /// </summary>
    [ObservableProperty]
    public List<BannerImgM> _ourServicesList = new List<BannerImgM>()
    {
        new BannerImgM{JumpToUrl="/en/our-services/quality-control" ,ImageUrl="service6.jpg" ,ImageUrl2="img_quality_control.png",Title="Quality Control" ,Desc="To verify the quality status at different production stages." ,Tag="Right"},

        new BannerImgM{JumpToUrl="/en/our-services/supplier-evaluation" ,ImageUrl="service5.jpg" ,ImageUrl2="img_supplier_evaluation.png",Title="Supplier Evaluation" ,Desc="It helps you select the most suitable supplier in Asia." ,Tag="Left"},

        new BannerImgM{JumpToUrl="/en/our-services/laboratory-testing/our-labs-in-china" ,ImageUrl="service3.jpg" ,ImageUrl2="img_laboratory_testing.png",Title="Laboratory Testing" ,Desc="To check if your goods comply with the regulations." ,Tag="Right"},

        new BannerImgM{JumpToUrl="/en/our-services" ,ImageUrl="shield_knight_bg.jpg" ,ImageUrl2=""},

        new BannerImgM {JumpToUrl="/en/our-services/quality-control/container-loading-supervision-service-in-china-india-vietnam-malaysia-thailand-bangladesh-pakistan-indonesia-cambodia" , ImageUrl="service2.jpg" ,ImageUrl2="icon_container_loading_supervision.png",Title="Container Loading Supervision" , Desc="To ensure the proper handling of your cargo.",Tag="Left"},

        new BannerImgM {JumpToUrl="/en/our-services/supplier-evaluation/social-compliance-audit-service-in-china-india-vietnam" , ImageUrl="service4.jpg" ,ImageUrl2="img_social_compliance_audit.png",Title="Social Compliance Audit" , Desc="To assess your supply chain risk related to ethical issues.",Tag="Right"}
    };

    /// <summary>
    /// Here Tag holds a year string rather than a Left or Right layout value.
    /// </summary>
    [ObservableProperty]
    public List<BannerImgM> _qualificationsImages = new List<BannerImgM>()
    {

        new BannerImgM{JumpToUrl="/en/about-us/our-qualifications" ,ImageUrl="img_award.jpg" ,Title="Award",Desc="Awarded as the Most Trusted Inspection Company in 2017, 2018, 2020 & 2021." ,Tag="2017"},

        new BannerImgM{JumpToUrl="/en/about-us/our-qualifications" ,ImageUrl="img_apsca.jpg" ,Title="TIC",Desc="Member of TIC, formerly named IFIA (The International Federation of Inspection Agencies)" ,Tag="2014"},

        new BannerImgM{JumpToUrl="/en/about-us/our-qualifications" ,ImageUrl="img_iso9001.jpg" ,Title="ISO9001",Desc="ISO9001:2015 certification for quality management system" ,Tag="2008"},

        new BannerImgM{JumpToUrl="/en/about-us/our-qualifications" ,ImageUrl="img_isoiec.jpg" ,Title="ISO/IEC 17020 & 17025",Desc="ISO/IEC 17020 & 17025 for qualification and capability of technical Á quality assurance" ,Tag="2008"},

        new BannerImgM{JumpToUrl="/en/about-us/our-qualifications" ,ImageUrl="img_sedex.jpg" ,Title="SEDEX",Desc="Sedex Affiliate Audit Company (AAC)" ,Tag="2019"},

        new BannerImgM{JumpToUrl="/en/about-us/our-qualifications" ,ImageUrl="img_tic.jpg" ,Title="APSCA"  ,Desc="APSCA Member Firm (Association of Professional Social Compliance Auditors" ,Tag="2020"}
     
    };

    /// <summary>
    /// Starts null and is not assigned within this class, so only a binding or another caller gives
    /// it a value.
    /// </summary>
    [ObservableProperty]
    public BannerImgM _currentCarouselImage;

    /// <summary>
    /// Navigation, setting and identity services go to ViewModelBase; the lists above are already
    /// filled by their field initializers before this body runs.
    /// </summary>
    public HomeViewModel(ISettingService settingService, INavigationService navService, IIdentityService identityService, IUserService iUserService)
        : base(navService, settingService, identityService)
    {
       
    }

    /// <summary>
    /// The toolkit generates a GoUriCommand from this method; its parameter is expected to be a
    /// relative path such as a tile's JumpToUrl.
    /// </summary>
    [RelayCommand]
    async Task GoUri(object jumpToUrl)
    {
        // ToString accepts any parameter type, and a null parameter joins as an empty string, so
        // the site root alone is opened; for example "/en/our-services" becomes the root followed
        // by /en/our-services.
        await CommonHelper.GoUri(domain + jumpToUrl?.ToString());
    }

}

/// <summary>
/// Chooses the row template for each services-list item from its Tag; the three templates are
/// supplied from outside through the properties below.
/// </summary>
public class OurServicesDataTemplateSelector : DataTemplateSelector
{
    public DataTemplate LeftItem { get; set; }
    public DataTemplate RightItem { get; set; }
    public DataTemplate DefualtItem { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        BannerImgM bannerImgM = item as BannerImgM;

        // A null or empty Tag, as on the shield background entry, selects the default template.
        if (string.IsNullOrEmpty(bannerImgM.Tag))
        {
            return DefualtItem;
        }
        else if (bannerImgM.Tag.Contains("Left"))
        {
            // Contains, not equality: any tag with Left in it, such as TopLeft, lands here.
            return LeftItem;
        }
        else
        {
            // Every other non-empty tag, including Right, uses the right-hand template.
            return RightItem;
        }
    }
}
