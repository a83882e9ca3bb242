/*
 * Popup for choosing a country, backed by SelCountryViewModel. Each time the popup opens, the view
 * model's Init is awaited, so its loading runs on open rather than at construction.
 */
using CommunityToolkit.Maui.Core;

using VControl.Controls;

using CyleVia.PortalApp.Views.Base;
using CyleVia.PortalApp.ViewModels.Popup;
using Microsoft.Maui.Controls;

namespace CyleVia.PortalApp.Views.Popup
{
    public partial class SelCountryView : PopupContentPageBase<SelCountryViewModel>
    {
        public event EventHandler<string> OnFinishedChooise;
        public SelCountryView(SelCountryViewModel viewModel) : base(viewModel)
        {
            InitializeComponent();
        }

        private SelCountryViewModel SelCountryViewModel
        {
            // The generic base already types BindingContext as the view model, so no cast is
            // needed here.
            get => BindingContext;
        }
        public async override void PopupBase_Opened(object sender, PopupOpenedEventArgs e)
        {
            await SelCountryViewModel.Init();
        }

        private void UpdateKey(object sender, TextChangedEventArgs e)
        {

        }
    }
}
