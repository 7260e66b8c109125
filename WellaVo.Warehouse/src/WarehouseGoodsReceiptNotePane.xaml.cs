/*
 * Shared MEF-exported document pane that stores its imported view model as the data context, gives
 * it the pane's grid, and has it reload whenever the pane is activated.
 */
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.Warehouse
{
    [Export("WarehouseGoodsReceiptNotePane")]
    [PartCreationPolicy(CreationPolicy.Shared)]

    public partial class WarehouseGoodsReceiptNotePane : DocumentPaneBase
    {       
        public WarehouseGoodsReceiptNotePane()
        {
            this.InitializeComponent();
        }

        [Import]
        public WarehouseGoodsReceiptNotePaneViewModel ViewModel
        {
            get
            {
                return this.DataContext as WarehouseGoodsReceiptNotePaneViewModel;
            }
            set
            {
                this.DataContext = value;
                // Goes through the getter, which only returns the view model once the data context
                // has been set on the line above.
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
