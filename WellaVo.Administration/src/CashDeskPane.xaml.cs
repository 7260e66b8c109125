/*
 * A single shared document pane whose imported view model becomes its DataContext; each activation
 * hooks the view model's handler to the reload event and reloads the data, and deactivation
 * unhooks that handler again.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows;

namespace WellaVo.Administration {
    [Export("CashDeskPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class CashDeskPane : DocumentPaneBase {
        public CashDeskPane() {
            InitializeComponent();
        }

        [Import]
        public CashDeskPaneViewModel ViewModel {
            get { return DataContext as CashDeskPaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, System.EventArgs e) {
            // Paired with the removal on deactivation, so a pane that is not active stops
            // receiving reload events.
            ViewModel.ReloadGrid.reloadGridEvent += ViewModel.EventHandler;
            ViewModel.LoadViewModel();
        }

        private void DocumentPaneBase_Deactivated(object sender, System.EventArgs e) {
            ViewModel.ReloadGrid.reloadGridEvent -= ViewModel.EventHandler;
        }
    }
}
