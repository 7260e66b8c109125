/*
 * Code-behind for the shared employee ribbon tab, which is exported into RibbonRegion. MEF imports
 * its view model as the DataContext, the report menu handlers close the report dropdown, and
 * key-ups in the search box are forwarded to the selected pane.
 */
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Telerik.Windows;

namespace WellaVo.Employee
{
    [ViewSortHint("2")]
    [Export]
    [ViewExport(RegionName = "RibbonRegion")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class EmployeeRibbonTab
    {
        public EmployeeRibbonTab()
        {
            InitializeComponent();
        }

        [Import]
        private EmployeeRibbonTabViewModel ViewModel
        {
            get => DataContext as EmployeeRibbonTabViewModel; 
            set => DataContext = value;
        }

        private void RadMenuItemConfigure_Click(object sender, RadRoutedEventArgs e)
        {
            btnReport.IsOpen = false;
        }
        private void RadListBox_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            btnReport.IsOpen = false;
        }

        private void SearchText_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // The null-conditional operator skips forwarding when no pane is selected.
            ViewModel.SelectedPaneViewModel?.KeyUpCommand.Execute(e);
        }
    }
}
