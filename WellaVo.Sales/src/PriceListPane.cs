using System.ComponentModel.Composition;
using Telerik.Windows.Controls;
using WellaVo.Infrastructure;

namespace WellaVo.Sales
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("PriceListPane")]
    public partial class PriceListPane : DocumentPaneBase
    {
        /// <summary>
        /// The navigation name the ribbon asks the main region for; the pane is exported under it.
        /// </summary>
        public const string PaneName = "PriceListPane";

        public PriceListPane()
        {
            InitializeComponent();
        }

        [Import]
        public PriceListPaneViewModel ViewModel
        {
            get => DataContext as PriceListPaneViewModel;
            set
            {
                // Must come first: the next line reads the view model back through DataContext.
                DataContext = value;
                // Import runs after InitializeComponent, so the XAML GridView already exists.
                ViewModel.GridView = GridView;
            }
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
