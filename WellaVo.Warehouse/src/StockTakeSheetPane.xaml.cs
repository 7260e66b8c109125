using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Warehouse
{
    [Export("StockTakeSheetPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class StockTakeSheetPane : DocumentPaneBase
    {
        public StockTakeSheetPane()
        {
            this.InitializeComponent();
        }

        [Import]
        public StockTakeSheetPaneViewModel ViewModel
        {
            get
            {
                return this.DataContext as StockTakeSheetPaneViewModel;
            }
            set
            {
                this.DataContext = value;
                // The search builds its filter from the grid's columns, so the grid is handed on.
                this.ViewModel.GridView = GridView;
            }
        }

        /// <summary>
        /// The list is read each time the pane comes to the front.
        /// </summary>
        private void DocumentPaneBase_Activated(object sender, System.EventArgs e)
        {
            this.ViewModel.LoadViewModel();
        }
    }
}
