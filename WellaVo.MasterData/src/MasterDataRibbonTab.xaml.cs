/*
 * Code-behind for a ribbon tab that MEF exports into the ribbon region. It takes its view model by
 * import and uses it as its DataContext. The handlers close the report drop-down button and pass
 * search-box key presses to whichever pane is selected.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Regions;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace WellaVo.MasterData
{
    [PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.Shared)]
    [ViewSortHint("0")]
    [Export]
    [ViewExport(RegionName = "RibbonRegion")]
    public partial class MasterDataRibbonTab : RadRibbonTab
    {
        public MasterDataRibbonTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting this property assigns the DataContext, so the imported view model becomes the
        /// binding source; the getter returns null if DataContext holds any other type.
        /// </summary>
        [Import]
        MasterDataRibbonTabViewModel ViewModel
        {
            get { return DataContext as MasterDataRibbonTabViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Closes the btnReport drop-down after one of its items is used; the list-box mouse-down
        /// below does the same.
        /// </summary>
        private void RadMenuItemConfigure_Click(object sender, RadRoutedEventArgs e)
        {
            btnReport.IsOpen = false;
        }

        private void SearchText_KeyUp(object sender, KeyEventArgs e)
        {
            // The selected pane filters its list when Enter is pressed in the search text.
            this.ViewModel.SelectedPaneViewModel?.KeyUpCommand.Execute(e);
        }

        private void RadListBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            btnReport.IsOpen = false;
        }
    }
}
