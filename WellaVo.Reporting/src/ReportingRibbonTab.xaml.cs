/*
 * Code-behind for the reporting ribbon tab, exported into RibbonRegion with sort hint 6. MEF
 * imports its view model into the DataContext, and both handlers close the btnReport drop-down,
 * one after a menu item click and one on a list mouse-down.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Practices.Prism.Regions;
using WellaVo.Infrastructure;
using Telerik.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows;

namespace WellaVo.Reporting
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    [ViewExport(RegionName = "RibbonRegion")]
    [ViewSortHint("6")]
    public partial class ReportingRibbonTab : RadRibbonTab
    {
        public ReportingRibbonTab()
        {
            InitializeComponent();
        }

        [Import]
        ReportingRibbonTabViewModel ViewModel
        {
            get { return this.DataContext as ReportingRibbonTabViewModel; }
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
    }
}
