using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using WellaVo.Infrastructure;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Interaction logic for VehicleBrandPane.xaml
    /// </summary>
    // Export the pane so that it can be found in a catalog
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("VehicleBrandPane")]
    public partial class VehicleBrandPane : DocumentPaneBase
    {
        public VehicleBrandPane()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Injected by MEF after construction; this setter is what gives the pane its DataContext.
        /// </summary>
        [Import]
        public VehicleBrandPaneViewModel ViewModel
        {
            // Null when DataContext holds another type.
            get { return base.DataContext as VehicleBrandPaneViewModel; }
            set { base.DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // The list is read each time the pane comes to the front.
            ViewModel.LoadViewModel();
        }
    }
}
