/*
 * Ribbon tab exported through MEF into "RibbonRegion" as one shared instance, ordered by sort hint
 * "7". MEF injects its view model through the imported property, which stores it as the tab's
 * DataContext so the XAML bindings resolve against it.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Regions;
using WellaVo.Infrastructure;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace WellaVo.Booking
{
    /// <summary>
    /// Interaction logic for BookingRibbonTab.xaml
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ViewSortHint("7")]
    [Export]
    [ViewExport(RegionName = "RibbonRegion")]
    public partial class BookingRibbonTab : RadRibbonTab
    {
        public BookingRibbonTab()
        {
            InitializeComponent();
        }

        [Import]
        BookingRibbonTabViewModel ViewModel
        {
            get { return DataContext as BookingRibbonTabViewModel; }
            set { DataContext = value; }
        }
    }
}
