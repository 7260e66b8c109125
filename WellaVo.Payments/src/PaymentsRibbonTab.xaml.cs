/*
 * Payments ribbon tab, exported into the RibbonRegion with sort hint 4. MEF imports its view model
 * and sets it as the DataContext. Clicking a menu item or the list box closes the report
 * drop-down, and key presses in the search box are forwarded to the selected pane's key-up
 * command.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Telerik.Windows;
using Telerik.Windows.Controls;

// ReSharper disable ExplicitCallerInfoArgument

namespace WellaVo.Payments
{
    using Infrastructure;

    [Export]

    [ViewExport(RegionName = "RibbonRegion"), PartCreationPolicy(CreationPolicy.Shared)]
    [Microsoft.Practices.Prism.Regions.ViewSortHint("4")]
    public partial class PaymentsRibbonTab : RadRibbonTab
    {
        

        public PaymentsRibbonTab()
        {
            InitializeComponent();
        }

        [Import]
        PaymentsRibbonTabViewModel ViewModel
        {
            // Reads back through DataContext, so it is null if the DataContext holds anything
            // other than this view model type.
            get { return DataContext as PaymentsRibbonTabViewModel; }
            set { DataContext = value; }
        }

        private void RadMenuItemConfigure_Click( object sender, RadRoutedEventArgs e )
        {
            btnReport.IsOpen = false;
        }

        private void SearchText_KeyUp( object sender, System.Windows.Input.KeyEventArgs e )
        {
            // The selected pane filters its list when Enter is pressed in the search text.
            ViewModel.SelectedPaneViewModel?.KeyUpCommand.Execute( e );
        }

        private void RadListBox_MouseDown( object sender, System.Windows.Input.MouseButtonEventArgs e )
        {
            btnReport.IsOpen = false;
        }
    }
}
