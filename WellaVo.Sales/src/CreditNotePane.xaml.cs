using System.Linq;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Converters;
using Stimulsoft.Report;
using System;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Mvvm;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace WellaVo.Sales
{
    /// <summary>
    /// Interaction logic for CreditNotePane.xaml
    /// </summary>
    [Export("CreditNotePane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class CreditNotePane : DocumentPaneBase
    {
        /// <summary>
        /// The navigation name the ribbon asks the main region for; the pane is exported under it.
        /// </summary>
        public const string PaneName = "CreditNotePane";

        public CreditNotePane()
        {
            this.InitializeComponent();
        }

        [Import]
        public CreditNotePaneViewModel ViewModel
        {
            get
            {
                return this.DataContext as CreditNotePaneViewModel;
            }
            set
            {
                this.DataContext = value;
                // The getter reads DataContext, so this line must follow the assignment above, and
                // value must not be null.
                ViewModel.GridView = this.GridView;
            }
        }
        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // The handler is attached only while the pane is active, so reload events refresh only
            // the grid in front. Each Activated needs a matching Deactivated, or the handler is
            // added twice and the grid reloads twice.
            ViewModel.ReloadGrid.reloadGridEvent += ViewModel.EventHandler;
        }

        private void DocumentPaneBase_Deactivated(object sender, EventArgs e)
        {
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
