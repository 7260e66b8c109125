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
    }
}
