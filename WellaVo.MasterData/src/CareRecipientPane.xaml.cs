/*
 * A single shared MEF pane that hands its grid view to the view model and listens for reload-grid
 * events only while it is the active document pane.
 */
using System.ComponentModel.Composition;
using Telerik.Windows.Controls;
using WellaVo.Infrastructure;
using System;

namespace WellaVo.MasterData
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("CareRecipientPane")]
    public partial class CareRecipientPane
    {
        public CareRecipientPane()
        {
            InitializeComponent();
        }

        [Import]
        public CareRecipientPaneViewModel ViewModel
        {
            get { return DataContext as CareRecipientPaneViewModel; }
            set 
            { 
                this.DataContext = value;
                ViewModel.GridView = this.GridView;
            }
        }
        private void DocumentPaneBase_Activated(object sender, EventArgs e)
        {
            // Each activation must be matched by a deactivation, or the handler is added twice and
            // runs twice per event.
            ViewModel.ReloadGrid.reloadGridEvent += ViewModel.EventHandler;
        }

        private void DocumentPaneBase_Deactivated(object sender, EventArgs e)
        {
            ViewModel.ReloadGrid.reloadGridEvent -= ViewModel.EventHandler;
        }
    }
}
