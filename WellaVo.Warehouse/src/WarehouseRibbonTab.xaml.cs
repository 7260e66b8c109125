/*
 * Code-behind for the warehouse ribbon tab. MEF injects its view model, the report button's
 * drop-down closes after a menu click or a mouse press in its list, and key presses in the search
 * box go to the selected pane.
 */
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace WellaVo.Warehouse
{
    /// <summary>
    /// Interaction logic for WarehouseRibbonTab.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ViewSortHint("12")]
    [Export]
    [ViewExport(RegionName = "RibbonRegion")]
    public partial class WarehouseRibbonTab : RadRibbonTab
    {
        public WarehouseRibbonTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The imported view model is stored as DataContext so XAML bindings use it; the getter
        /// returns null if DataContext holds another type.
        /// </summary>
        [Import]
        WarehouseRibbonTabViewModel ViewModel
        {
            get { return this.DataContext as WarehouseRibbonTabViewModel; }
            set { this.DataContext = value; }
        }

        private void RadMenuItemConfigure_Click(object sender, RadRoutedEventArgs e)
        {
            this.btnReport.IsOpen = false;
        }

        private void RadListBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.btnReport.IsOpen = false;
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
