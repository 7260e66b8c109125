using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Sales
{

    [Export("ReceiptPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ReceiptPane : DocumentPaneBase
    {
        /// <summary>
        /// The navigation name the ribbon asks the main region for; the pane is exported under it.
        /// </summary>
        public const string PaneName = "ReceiptPane";

        public ReceiptPane()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set after construction, so GridView already exists.
        /// </summary>
        [Import]
        public ReceiptPaneViewModel ViewModel
        {
            get
            {
                return this.DataContext as ReceiptPaneViewModel;
            }
            set
            {
                this.DataContext = value;
                // Reads back through DataContext, so it must follow that assignment; null throws
                // here.
                this.ViewModel.GridView = this.GridView;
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
