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
    }
}
