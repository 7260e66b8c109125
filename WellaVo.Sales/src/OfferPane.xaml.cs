using System.Linq;
using System;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Sales
{
    /// <summary>
    /// Interaction logic for OfferPane.xaml
    /// </summary>
    [Export("OfferPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class OfferPane : DocumentPaneBase
    {
        /// <summary>
        /// The navigation name the ribbon asks the main region for; the pane is exported under it.
        /// </summary>
        public const string PaneName = "OfferPane";

        public OfferPane()
        {
            this.InitializeComponent();
        }

        [Import]
        public OfferPaneViewModel ViewModel
        {
            get
            {
                return this.DataContext as OfferPaneViewModel;
            }
            set
            {
                this.DataContext = value;
                this.ViewModel.GridView = this.GridView;
            }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // Reloads reach only the pane in front; Deactivated takes the handler off again.
            this.ViewModel.ReloadGrid.reloadGridEvent += this.ViewModel.EventHandler;
        }

        private void DocumentPaneBase_Deactivated(object sender, EventArgs e)
        {
            this.ViewModel.ReloadGrid.reloadGridEvent -= this.ViewModel.EventHandler;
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
