/*
 * Hosts the car pane as a single shared MEF part exported under the name CarPane; its imported
 * view model becomes the DataContext, and each activation asks it to load.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using WellaVo.Infrastructure;
using Telerik.Windows.Controls.GridView;

namespace WellaVo.Fleet
{
    [Export("CarPane"), PartCreationPolicy(CreationPolicy.Shared)]
    public partial class CarPane : DocumentPaneBase
    {
        public CarPane()
        {
            InitializeComponent();
        }

        [Import]
        public CarPaneViewModel ViewModel
        {
            // Gives null when DataContext holds no CarPaneViewModel.
            get { return DataContext as CarPaneViewModel; }
            set { DataContext = value; }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // The list is read each time the pane comes to the front.
            ViewModel.LoadViewModel();
        }
    }
}
