using System;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows;



namespace WellaVo.Fleet
{
    /// <summary>
    /// Interaction logic for TruckPane.xaml
    /// </summary>
    [Export("TruckPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class TruckPane : DocumentPaneBase
    {
        public TruckPane()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A shared part, so this import runs once per container; the getter yields null if
        /// DataContext becomes another type.
        /// </summary>
        [Import]
        public TruckPaneViewModel ViewModel
        {
            get
            {
                return DataContext as TruckPaneViewModel;
            }
            set
            {
                DataContext = value;
            }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // The list is read each time the pane comes to the front.
            ViewModel.LoadViewModel();
        }
    }
}
