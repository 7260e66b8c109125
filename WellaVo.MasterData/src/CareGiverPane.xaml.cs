/*
 * Company-independent document pane for caregivers, exported to MEF under a contract name as one
 * shared instance. MEF sets its view model, which becomes the data context and is given the pane's
 * grid.
 */
using System;
using WellaVo.Infrastructure;
using System.ComponentModel.Composition;

namespace WellaVo.MasterData
{
    [Export("CareGiverPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class CareGiverPane : DocumentPaneBase
    {
        public CareGiverPane()
        {
            this.InitializeComponent();
        }

        [Import]
        public CareGiverPaneViewModel ViewModel
        {
            get
            {
                return this.DataContext as CareGiverPaneViewModel;
            }

            set
            {
                // DataContext must be set before the next line, because the getter reads it back;
                // a null or differently typed value makes that line throw.
                this.DataContext = value;
                this.ViewModel.GridView = this.GridView;
            }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // Subscribes the view model to grid-reload events; the Deactivated handler removes the
            // same delegate again.
            this.ViewModel.ReloadGrid.reloadGridEvent += this.ViewModel.EventHandler;
        }

        private void DocumentPaneBase_Deactivated(object sender, EventArgs e)
        {
            this.ViewModel.ReloadGrid.reloadGridEvent -= this.ViewModel.EventHandler;
        }
    }
}
