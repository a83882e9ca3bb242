/*
 * Popup for choosing a decision contact. It takes its SelDecisionContactViewModel through the
 * constructor and hands it to the base, which exposes it as the typed BindingContext that the
 * private property reads.
 */
using CommunityToolkit.Maui.Core;

using VControl.Controls;

using CyleVia.PortalApp.Views.Base;
using CyleVia.PortalApp.ViewModels.Popup;

namespace CyleVia.PortalApp.Views.Popup
{
    public partial class SelDecisionContactView : PopupContentPageBase<SelDecisionContactViewModel>
    {
        public SelDecisionContactView(SelDecisionContactViewModel viewModel) : base(viewModel)
        {
            InitializeComponent();
        }

        private SelDecisionContactViewModel SelDecisionContactViewModel
        {
            get => BindingContext;
        }
        public async override void PopupBase_Opened(object sender, PopupOpenedEventArgs e)
        {

        }
    }
}
