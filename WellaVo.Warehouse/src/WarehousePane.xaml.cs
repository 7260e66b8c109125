/*
 * Hosts a single shared document pane; MEF injects its view model into the DataContext, and each
 * activation asks that view model to reload.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Warehouse
{
    [Export("WarehousePane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class WarehousePane : DocumentPaneBase
    {
        public WarehousePane()
        {
            InitializeComponent();
        }

        [Import]
        public WarehousePaneViewModel ViewModel
        {
            // Yields null when the DataContext holds some other type.
            get { return DataContext as WarehousePaneViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// The list is read each time the pane comes to the front.
        /// </summary>
        private void DocumentPaneBase_Activated(object sender, System.EventArgs e)
        {
            ViewModel.LoadViewModel();
        }
    }
}
