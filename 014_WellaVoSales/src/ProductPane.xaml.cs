using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.Sales
{
    /// <summary>
    /// Interaction logic for ProductPane.xaml
    /// </summary>
    [Export("ProductPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class ProductPane : DocumentPaneBase
    {
        public ProductPane()
        {
            InitializeComponent();
        }

        [Import]
        public ProductPaneViewModel ViewModel
        {
            get { return DataContext as ProductPaneViewModel; }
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
