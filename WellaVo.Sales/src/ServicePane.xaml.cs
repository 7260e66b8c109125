using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Sales
{
    /// <summary>
    /// Interaction logic for ServicePane.xaml
    /// </summary>
    [Export("ServicePane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ServicePane : DocumentPaneBase
    {
        /// <summary>
        /// The navigation name the ribbon asks the main region for; the pane is exported under it.
        /// </summary>
        public const string PaneName = "ServicePane";

        public ServicePane()
        {
            InitializeComponent();
        }

        [Import]
        public ServicePaneViewModel ViewModel
        {
            get { return DataContext as ServicePaneViewModel; }
            set
            {
                DataContext = value;
                // MEF sets this import after the constructor, so InitializeComponent has already
                // created GridView. A null value throws here.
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
