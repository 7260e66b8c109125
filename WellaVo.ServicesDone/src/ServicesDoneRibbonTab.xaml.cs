using WellaVo.Data.Models;
using WellaVo.Infrastructure;
using Microsoft.Practices.Prism.Regions;
using System.Windows;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace WellaVo.ServicesDone
{
    /// <summary>
    /// Interaction logic for ServicesDoneRibbonTab.xaml
    /// </summary>
    [Export]
    [ViewExport(RegionName = "RibbonRegion"), PartCreationPolicy(CreationPolicy.Shared), ViewSortHint("3")]
    public partial class ServicesDoneRibbonTab : RadRibbonTab
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServicesDoneRibbonTab" /> class.
        /// </summary>
        public ServicesDoneRibbonTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>
        /// The view model.
        /// </value>
        // ImportingConstructor VS property injection: CTOR import results in the ViewModel importing itself
        [Import]
        private ServicesDoneRibbonTabViewModel ViewModel
        {
            get
            {
                return DataContext as ServicesDoneRibbonTabViewModel;
            }

            set
            {
                DataContext = value;
            }
        }

        private void SearchText_KeyUp(object sender, KeyEventArgs e)
        {
            // The selected pane filters its list when Enter is pressed in the search text.
            this.ViewModel.SelectedPaneViewModel?.KeyUpCommand.Execute(e);
        }

        private void RadMenuItemConfigure_Click(object sender, RadRoutedEventArgs e)
        {
            // This closes the report drop-down once the configure item is chosen.
            this.btnReport.IsOpen = false;
        }

        /// <summary>
        /// This is wired to the list box's MouseUp in XAML. It closes the drop-down after a report
        /// is picked.
        /// </summary>
        private void RadListBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.btnReport.IsOpen = false;
        }

    }
}
