/*
 * Transport ribbon tab view. MEF injects its view model through a private imported property that
 * stores it as the DataContext, and key presses in the search box are passed on to the selected
 * pane.
 */
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Telerik.Windows.Controls;

namespace WellaVo.Transport
{
    
    [Export]
    
    [ViewExport(RegionName = "RibbonRegion"), ViewSortHint("11"), PartCreationPolicy(CreationPolicy.Shared)]
    public partial class TransportRibbonTab : RadRibbonTab
    {
        public TransportRibbonTab()
        {
            this.InitializeComponent();
        }

        [Import]
        private TransportRibbonTabViewModel ViewModel
        {
            // Returns null if the DataContext holds anything other than this view model type.
            get { return this.DataContext as TransportRibbonTabViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Hands the key to the selected pane, which searches when Return is pressed.
        /// </summary>
        private void SearchText_KeyUp(object sender, KeyEventArgs e)
        {
            // The null-conditional skips the call when no pane is selected.
            this.ViewModel.SelectedPaneViewModel?.KeyUpCommand.Execute(e);
        }
    }
}
