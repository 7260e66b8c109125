/*
 * A single shared document pane, exported through MEF, that passes its grid to its view model. The
 * pane links the view model's handler to the reload event only while it is active, and it reloads
 * the data each time it is activated.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Payments
{
    [Export("OutgoingPaymentPane"), PartCreationPolicy(CreationPolicy.Shared)]
    public partial class OutgoingPaymentPane : DocumentPaneBase
    {
        public OutgoingPaymentPane()
        {
            InitializeComponent();
        }

        [Import]
        public OutgoingPaymentPaneViewModel ViewModel
        {
            get { return DataContext as OutgoingPaymentPaneViewModel; }
            set
            {
                DataContext = value;
                // The grid is handed over as soon as the view model is injected.
                ViewModel.GridView = GridView;
            }
        }

        private void DocumentPaneBase_Activated(object sender, System.EventArgs e)
        {
            ViewModel.ReloadGrid.reloadGridEvent += ViewModel.EventHandler;
            ViewModel.LoadViewModel();
        }

        private void DocumentPaneBase_Deactivated(object sender, System.EventArgs e)
        {
            // Removing the handler here matches the subscription made on activation, so repeated
            // activations never leave more than one handler attached.
            ViewModel.ReloadGrid.reloadGridEvent -= ViewModel.EventHandler;
        }
    }
}
