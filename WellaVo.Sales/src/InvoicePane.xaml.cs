using System.Linq;
using WellaVo.Infrastructure;
using System;
using System.ComponentModel.Composition;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace WellaVo.Sales
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("InvoicePane")]
    public partial class InvoicePane : DocumentPaneBase
    {
        /// <summary>
        /// The navigation name the ribbon asks the main region for; the pane is exported under it.
        /// </summary>
        public const string PaneName = "InvoicePane";

        public InvoicePane() {
            InitializeComponent();
        }
        [Import]
        public InvoicePaneViewModel ViewModel {
            get { return DataContext as InvoicePaneViewModel; }
            // DataContext is set first because ViewModel reads it back to receive the grid.
            set { DataContext = value; ViewModel.GridView = GridView; }
        }
        
        private void DocumentPaneBase_Activated(object sender, EventArgs e) {
            ViewModel.ReloadGrid.reloadGridEvent += ViewModel.EventHandler;
        }

        private void DocumentPaneBase_Deactivated(object sender, EventArgs e) {
            // Detaching here keeps repeated activations from stacking the handler, so each reload
            // fires it once.
            ViewModel.ReloadGrid.reloadGridEvent -= ViewModel.EventHandler;
        }

        /// <summary>
        /// The grid's selection is handed to the view model, which prints, sends and uploads the
        /// selected documents.
        /// </summary>
        private void GridView_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            this.ViewModel.SelectedItems = new System.Collections.ObjectModel.ObservableCollection<object>(this.GridView.SelectedItems.Cast<object>());
        }
    }
}
