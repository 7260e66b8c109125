/*
 * Ribbon tab that MEF exports as one shared instance into "RibbonRegion" with sort hint "8". Its
 * view model is imported straight into DataContext. The code-behind only closes the btnReport
 * dropdown when a menu item is clicked or a list box is pressed.
 */
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure;
using WPFLocalizeExtension.Extensions;
using System.Windows.Controls;
using Telerik.Windows;
using Telerik.Windows.Controls;
using System.Windows.Input;

namespace WellaVo.Administration
{
	[Export]
	[ViewExport(RegionName = "RibbonRegion")]
	[ViewSortHint("8")]
	[PartCreationPolicy(CreationPolicy.Shared)]
    public partial class AdministrationRibbonTab : RadRibbonTab
    {
        /// <summary>
        /// MEF assigns this on import, and the value is stored only as DataContext; reading it
        /// returns null if DataContext holds another type.
        /// </summary>
        [Import]
        AdministrationRibbonTabViewModel ViewModel
        {
            get { return DataContext as AdministrationRibbonTabViewModel; }
            set { DataContext = value; }
        }
		
        public AdministrationRibbonTab()
        {
            InitializeComponent();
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
