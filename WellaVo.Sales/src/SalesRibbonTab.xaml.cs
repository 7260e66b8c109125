/*
 * Sales ribbon tab, placed in RibbonRegion with sort hint 1 as one shared instance. Its view model
 * is imported into DataContext, and its handlers close the report dropdown or forward search-box
 * key presses to the selected pane.
 */
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;
using Telerik.Windows;

namespace WellaVo.Sales
{
    /// <summary>
    /// Interaction logic for SalesRibbonTab.xaml
    /// </summary>
    [Export]
    [ViewExport(RegionName = "RibbonRegion")]
    [Microsoft.Practices.Prism.Regions.ViewSortHint("1")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class SalesRibbonTab
    {
        public SalesRibbonTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The getter returns null whenever DataContext holds another type.
        /// </summary>
        [Import]
        SalesRibbonTabViewModel ViewModel
        {
            get { return DataContext as SalesRibbonTabViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Clicking the configure item, or pressing the mouse in the list box, closes the report
        /// dropdown.
        /// </summary>
        private void RadMenuItemConfigure_Click(object sender, RadRoutedEventArgs e)
        {
            btnReport.IsOpen = false;
        }

        /// <summary>
        /// With no pane selected, the null check drops the key press.
        /// </summary>
        private void SearchText_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The selected pane filters its list when Enter is pressed in the search text.
            this.ViewModel.SelectedPaneViewModel?.KeyUpCommand.Execute(e);
        }

        private void RadListBox_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            btnReport.IsOpen = false;
        }
    }
}
