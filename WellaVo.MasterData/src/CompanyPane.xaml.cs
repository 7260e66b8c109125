/*
 * Document pane for companies, exported to MEF under a contract name and shared, so each import
 * gets the same instance. Its imported view model serves as data context, receives the grid, and
 * handles reload events.
 */
using System;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;

namespace WellaVo.MasterData
{
    [Export("CompanyPane")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class CompanyPane : DocumentPaneBase
    {
        public CompanyPane()
        {
            this.InitializeComponent();
        }

        [Import]
        public CompanyPaneViewModel ViewModel
        {
            get
            {
                return this.DataContext as CompanyPaneViewModel;
            }

            set
            {
                // Order matters: the getter on the next line reads DataContext, so a null or
                // wrongly typed value there causes a NullReferenceException.
                this.DataContext = value;
                this.ViewModel.GridView = this.GridView;
            }
        }

        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            this.ViewModel.ReloadGrid.reloadGridEvent += this.ViewModel.EventHandler;
        }

        /// <summary>
        /// Removes the handler added on activation, so reload events stop reaching this view model.
        /// </summary>
        private void DocumentPaneBase_Deactivated(object sender, EventArgs e)
        {
            this.ViewModel.ReloadGrid.reloadGridEvent -= this.ViewModel.EventHandler;
        }
    }
}
