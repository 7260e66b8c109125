/*
 * A window, created anew for each MEF import, whose injected view model is stored as its
 * DataContext so the markup's bindings resolve against it.
 */
using System.ComponentModel.Composition;

using WellaVo.Infrastructure;

namespace WellaVo.Administration {
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class CashDeskLinkForm : BaseWindow {

        public CashDeskLinkForm() {
            InitializeComponent();
        }

        [Import]
        public CashDeskLinkFormViewModel ViewModel {
            // Returns null when DataContext holds anything other than this view model type.
            get { return DataContext as CashDeskLinkFormViewModel; }
            set { DataContext = value; }
        }
    }
}
