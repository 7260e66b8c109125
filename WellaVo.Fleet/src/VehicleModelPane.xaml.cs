using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Infrastructure;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Interaction logic for VehicleModelPane.xaml
    /// </summary>
    // Export the pane so that it can be found in a catalog
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("VehicleModelPane")]
    public partial class VehicleModelPane : DocumentPaneBase
    {
        public VehicleModelPane()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Injected by MEF after construction; this setter is what gives the pane its DataContext.
        /// </summary>
        [Import]
        public VehicleModelPaneViewModel ViewModel
        {
            // Null when DataContext holds another type.
            get { return base.DataContext as VehicleModelPaneViewModel; }
            set { base.DataContext = value; }
        }
    }
}
