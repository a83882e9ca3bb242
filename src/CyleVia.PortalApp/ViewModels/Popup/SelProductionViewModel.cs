/*
 * Backs a popup where the user ticks categories from a fixed list of five products and can add
 * free text for other products, then reports the choice as comma-joined strings. The caller seeds
 * the current selection by assigning YourAbbrProduct, and the PropertyChanged handler marks the
 * matching items. SelectedProductCommand toggles one item by its Abbr. SaveSelProductsCommand
 * builds the three strings and raises OnFinishedEdit with them.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CyleVia.PortalApp.Services;
using CyleVia.PortalApp.Services.AppEnvironment;
using CyleVia.PortalApp.Services.Identity;
using CyleVia.PortalApp.Services.Navigation;
using CyleVia.PortalApp.Services.Sys;
using CyleVia.PortalApp.ViewModels.Base;
using CyleVia.PortalApp.ViewModels.Models;

namespace CyleVia.PortalApp.ViewModels.Popup
{
    public partial class SelProductionViewModel : PopupViewModelBase
    {
        private readonly ISysService _iSysService;

        /// <summary>
        /// Raised only by SaveSelProducts. It carries the abbreviation list, the display list of
        /// titles plus any free text, and the free text alone.
        /// </summary>
        public event EventHandler<(string? AbbrProducts, string? Products, string? OtherProducts)> OnFinishedEdit;

        public SelProductionViewModel(ISysService iSysService, INavigationService navigationService, ISettingService settingService, IIdentityService identityService) : base(navigationService, settingService, identityService)
        {
            _iSysService = iSysService;
            // Subscribed before Products is built. The handler reacts only to YourAbbrProduct, so
            // it ignores the assignment of Products below.
            PropertyChanged += SelProductionViewModel_PropertyChanged;
            // Abbr is the key for every lookup and for the saved abbreviation string. Each Abbr
            // must stay unique and must contain no comma, because the restore step splits on
            // commas.
            Products = new ObservableCollection<ProductItemM>
            {
                new ProductItemM()
                {
                    Icon = "\xf2e7",Abbr="hl",IsSeleted=false,
                    Title = "Hardline Products",
                    Detail = "Household Utensils, Furniture & Furnishings, Porcelain & Ceramics, Toys & Gifts, Sports Products, Stationery, Clocks & Watches, Eyewear & Jewelry, Cosmetic Products, etc."
                },
                new ProductItemM()
                {
                    Icon = "\xf0eb",Abbr="el",IsSeleted=false,
                    Title = "Electrical & Electronics Products",
                    Detail = "Home Appliances, Lights & Lighting, Audio & Video Products, Mobile Electronics, Computer & Peripherals, Car Electronics, Electronics Accessories, Electrical Tools, Remote Control Toys, etc."
                },
                new ProductItemM()
                {
                    Icon = "\xf56b",Abbr="sl",IsSeleted=false,
                    Title = "Softline Products",
                    Detail = "Apparel, Fabrics, Fashion Accessories, Home Textiles, Footwear & Leather Products, Luggage & Bags, Caps & Headwear, etc."
                },
                new ProductItemM()
                {
                    Icon = "\xf275",Abbr="il",IsSeleted=false,
                    Title = "Industrial Products",
                    Detail = "Contruction, Machinery & Parts, Mechanical Equipment, Metal Sheets, Plastic Films, Tools & Equipment, etc."
                },
                new ProductItemM()
                {
                    Icon = "\xf787",Abbr="af",IsSeleted=false,
                    Title = "Agricultural & Food",
                    Detail = "Seafood, Meat & Poultry, Canned & Frozen Food, Processed Grains, Fruits & Vegetables, Baby Food, etc."
                }
            };
        }

        private void SelProductionViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Restores selections from the comma-separated abbreviations. It only sets flags to
            // true, so items not listed keep their current state. For "hl,af" the first and last
            // items are marked. An empty string splits to one empty entry, which matches nothing.
            if (e.PropertyName == nameof(YourAbbrProduct))
            {
                string[] abbrs = YourAbbrProduct.Split(',');
                for (int i = 0; i < Products.Count; i++)
                {
                    if (abbrs.Contains(Products[i].Abbr))
                    {
                        Products[i].IsSeleted = true;
                    }
                }
            }
        }

        [RelayCommand]
        private void SaveSelProducts()
        {
            // Example: with hl and sl ticked and other text "Tea", this gives "hl,sl", YourProduct
            // "Hardline Products,Softline Products,Tea" and YourOtherProduct "Tea". Assigning
            // YourAbbrProduct also re-runs the PropertyChanged handler, which marks the same items
            // again.
            YourAbbrProduct = string.Join(',', Products.Where(c => c.IsSeleted == true).Select(c => c.Abbr));
            YourProduct = string.Join(',', Products.Where(c => c.IsSeleted == true).Select(c => c.Title));
            YourOtherProduct = SelOtherProduct;
            // The free text is appended only when it has non-whitespace content. The comma goes in
            // only when a title comes before it.
            if (!string.IsNullOrWhiteSpace(YourOtherProduct))
            {
                if (!string.IsNullOrEmpty(YourProduct))
                {
                    YourProduct = YourProduct + "," + YourOtherProduct;
                }
                else
                {
                    YourProduct = YourOtherProduct;
                }
            }

            OnFinishedEdit?.Invoke(this, (YourAbbrProduct, YourProduct, YourOtherProduct));
        }

        [RelayCommand]
        private void SelectedProduct(string abbr)
        {
            if (!string.IsNullOrEmpty(abbr))
            {
                // FirstOrDefault gives null for an unknown abbr, and IndexOf(null) then returns
                // -1, so unknown values change nothing.
                var index = Products.IndexOf(Products.FirstOrDefault(c => c.Abbr == abbr));
                if (index != -1)
                {
                    Products[index].IsSeleted = !Products[index].IsSeleted;
                }
            }
        }

        /// <summary>
        /// The toolkit generates public properties from these fields, and they raise
        /// PropertyChanged when the value changes.
        /// </summary>
        [ObservableProperty]
        private ObservableCollection<ProductItemM> _products;
        [ObservableProperty]
        private string _selOtherProduct;
        [ObservableProperty]
        private string _yourProduct;
        [ObservableProperty]
        private string _yourAbbrProduct = "";
        [ObservableProperty]
        private string _yourOtherProduct = "";
    }
}
