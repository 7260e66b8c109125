/*
 * Supplies the fleet ribbon tab and its view model. MEF exports the tab as a shared part for the
 * ribbon region, and the tab's imported view model becomes its DataContext. The view model holds
 * nine commands; each one navigates the main region to a fleet pane and then activates that pane.
 * The commands use IsLoggedIn as their enable check and are requeried whenever a login event
 * arrives. When the main-area tab changes, the view model recomputes which ribbon groups and
 * buttons to show from the type of the selected pane, while the code-behind closes the report
 * drop-down on clicks and forwards search key presses to the selected pane's view model.
 */
using System;
using Telerik.Windows;
using Telerik.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel.Composition;
using WellaVo.Infrastructure.Forms;
using Microsoft.Practices.Prism.Regions;
using WellaVo.Infrastructure;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;

namespace WellaVo.Fleet
{
    [ViewSortHint("5")]
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [ViewExportAttribute(RegionName = "RibbonRegion")]
    public partial class FleetRibbonTab : RadRibbonTab
    {
        /// <summary>
        /// The shared creation policy makes MEF hand out one instance of this tab, and
        /// InitializeComponent loads the XAML that declares controls such as btnReport.
        /// </summary>
        public FleetRibbonTab()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF sets this property import after construction; the setter stores the view model as
        /// DataContext, and the getter casts DataContext back, yielding null if DataContext holds
        /// anything else.
        /// </summary>
        [Import]
        FleetRibbonTabViewModel ViewModel
        {
            get { return DataContext as FleetRibbonTabViewModel; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Closes the btnReport drop-down after this menu item's click.
        /// </summary>
        private void RadMenuItemConfigure_Click(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            btnReport.IsOpen = false;
        }

        /// <summary>
        /// A mouse-down in the list box closes the same drop-down.
        /// </summary>
        private void RadListBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            btnReport.IsOpen = false;
        }

        /// <summary>
        /// Hands the key to the selected pane, which searches when Return is pressed.
        /// </summary>
        private void SearchText_KeyUp(object sender, KeyEventArgs e)
        {
            // The null-conditional skips the call when no pane view model is selected; the key
            // event args are passed as the command parameter.
            ViewModel.SelectedPaneViewModel?.KeyUpCommand.Execute(e);
        }
    }

    /// <summary>
    /// Exported so MEF can fill the tab's imported ViewModel property.
    /// </summary>
    [Export]
    public class FleetRibbonTabViewModel:RibbonTabViewModelBase
    {
        #region Constructor

        /// <summary>
        /// Every command uses IsLoggedIn as its can-execute check, so bound ribbon buttons are
        /// enabled only while it returns true; LoginEventHandler makes them query it again.
        /// </summary>
        public FleetRibbonTabViewModel()
        {
            ShowCarPaneCommand = new DelegateCommand(OnShowCarPaneCommand, IsLoggedIn);
            ShowTruckPaneCommand = new DelegateCommand(OnShowTruckPaneCommand, IsLoggedIn);
            ShowTrailerPaneCommand = new DelegateCommand(OnShowTrailerPaneCommand, IsLoggedIn);
            ShowSparePartsCommand = new DelegateCommand(OnShowSparePartsCommand, IsLoggedIn);
            ShowNumberPlatePaneCommand = new DelegateCommand(OnShowNumberPlatePaneCommand, IsLoggedIn);
            ShowMapPaneCommand = new DelegateCommand(OnShowMapPaneCommand, IsLoggedIn);
            ShowXServerMapPaneCommand = new DelegateCommand(OnShowXServerMapPaneCommand, IsLoggedIn);
            ShowVehicleBrandPaneCommand = new DelegateCommand(OnShowVehicleBrandPaneCommand, IsLoggedIn);
            ShowVehicleModelPaneCommand = new DelegateCommand(OnShowVehicleModelPaneCommand, IsLoggedIn);

        }
        #endregion

        #region Properties
        /// <summary>
        /// Each command property keeps a backing field and raises PropertyChanged only when
        /// Object.Equals reports a different value, so reassigning the same command raises nothing;
        /// the constructor sets all nine.
        /// </summary>
        private DelegateCommand showVehicleModelPaneCommand;
        public DelegateCommand ShowVehicleModelPaneCommand { get { return showVehicleModelPaneCommand; } set { if (Object.Equals(showVehicleModelPaneCommand, value)) return; showVehicleModelPaneCommand = value; OnPropertyChanged("ShowVehicleModelPaneCommand"); } }

        private DelegateCommand showVehicleBrandPaneCommand;
        public DelegateCommand ShowVehicleBrandPaneCommand { get { return showVehicleBrandPaneCommand; } set { if (Object.Equals(showVehicleBrandPaneCommand, value)) return; showVehicleBrandPaneCommand = value; OnPropertyChanged("ShowVehicleBrandPaneCommand"); } }

        private DelegateCommand showCarPaneCommand;
        public DelegateCommand ShowCarPaneCommand { get { return showCarPaneCommand; } private set { if (Object.Equals(showCarPaneCommand, value)) return; showCarPaneCommand = value; OnPropertyChanged("ShowCarPaneCommand"); } }

        private DelegateCommand showTruckPaneCommand;
        public DelegateCommand ShowTruckPaneCommand { get { return showTruckPaneCommand; } private set { if (Object.Equals(showTruckPaneCommand, value)) return; showTruckPaneCommand = value; OnPropertyChanged("ShowTruckPaneCommand"); } }

        private DelegateCommand showTrailerPaneCommand;
        public DelegateCommand ShowTrailerPaneCommand { get { return showTrailerPaneCommand; } private set { if (Object.Equals(showTrailerPaneCommand, value)) return; showTrailerPaneCommand = value; OnPropertyChanged("ShowTrailerPaneCommand"); } }

        private DelegateCommand showSpareParts;
        public DelegateCommand ShowSparePartsCommand { get { return showSpareParts; } private set { if (Object.Equals(showSpareParts, value)) return; showSpareParts = value; OnPropertyChanged("ShowSparePartsCommand"); } }

        private DelegateCommand showNumberPlatePaneCommand;
        public DelegateCommand ShowNumberPlatePaneCommand { get { return showNumberPlatePaneCommand; } set { if (Object.Equals(showNumberPlatePaneCommand, value)) return; showNumberPlatePaneCommand = value; OnPropertyChanged("ShowNumberPlatePaneCommand"); } }

        private DelegateCommand showMapPaneCommand;
        public DelegateCommand ShowMapPaneCommand { get { return showMapPaneCommand; } set { if (Object.Equals(showMapPaneCommand, value)) return; showMapPaneCommand = value; OnPropertyChanged("ShowMapPaneCommand"); } }

        private DelegateCommand showXServerMapPaneCommand;
        public DelegateCommand ShowXServerMapPaneCommand { get { return showXServerMapPaneCommand; } set { if (Object.Equals(showXServerMapPaneCommand, value)) return; showXServerMapPaneCommand = value; OnPropertyChanged("ShowXServerMapPaneCommand"); } }

        /// <summary>
        /// These four flags use the same change check with ==, and MainAreaTabChanged recomputes
        /// them for the selected pane.
        /// </summary>
        private bool mapRibbonGroupVisibility;
        public bool MapRibbonGroupVisibility { get { return mapRibbonGroupVisibility; } set { if (mapRibbonGroupVisibility == value) return; mapRibbonGroupVisibility = value; OnPropertyChanged("MapRibbonGroupVisibility"); } }

        private bool mapItemFilterGroupVisibility;
        public bool MapItemFilterGroupVisibility { get { return mapItemFilterGroupVisibility; } set { if (mapItemFilterGroupVisibility == value) return; mapItemFilterGroupVisibility = value; OnPropertyChanged("MapItemFilterGroupVisibility"); } }

        private bool sendDocumentButtonVisible;
        public bool SendDocumentButtonVisible { get { return sendDocumentButtonVisible; } set { if (sendDocumentButtonVisible == value) return; sendDocumentButtonVisible = value; OnPropertyChanged("SendDocumentButtonVisible"); } }

        private bool salesGroupVisibility;
        public bool SalesGroupVisibility { get { return salesGroupVisibility; } set { if (salesGroupVisibility == value) return; salesGroupVisibility = value; OnPropertyChanged("SalesGroupVisibility"); } }
        #endregion

        #region Event-Handling
        protected override void MainAreaTabChanged(MainAreaTabChangedEventArgs e)
        {
            // The is tests return false for a null pane, so with nothing selected both map flags
            // are false; selecting an XServerMapPane sets both to true while the report group
            // below stays hidden, since that test accepts only MapPane.
            MapRibbonGroupVisibility = (SelectedPane is MapPane || SelectedPane is XServerMapPane);
            MapItemFilterGroupVisibility = (SelectedPane is MapPane || SelectedPane is XServerMapPane);
            // Edit shows for any pane whose type lives in a namespace containing "WellaVo.Fleet",
            // including sub-namespaces; the null check must come first because GetType would throw
            // on a null pane.
            EditRibbonGroupVisibility = (SelectedPane != null) && (SelectedPane.GetType().Namespace.Contains("WellaVo.Fleet"));
            // Selecting a CarPane, TruckPane or TrailerPane shows the send-document button and the
            // sales group and hides the report group; a MapPane does the reverse.
            ReportRibbonGroupVisibility = (SelectedPane != null) && (SelectedPane is MapPane);
            SendDocumentButtonVisible = (SelectedPane != null) && ((SelectedPane is CarPane) || (SelectedPane is TruckPane) || (SelectedPane is TrailerPane));
            SalesGroupVisibility = (SelectedPane is CarPane) || (SelectedPane is TruckPane) || (SelectedPane is TrailerPane);
            // All flags are assigned before the base handler runs.
            base.MainAreaTabChanged(e);
        }
        #endregion

        #region Command-Handling
        /// <summary>
        /// Calls the base first, then tells each of the nine commands to raise CanExecuteChanged so
        /// bound controls query IsLoggedIn again and enable or disable to match.
        /// </summary>
        protected override void LoginEventHandler(bool login)
        {
            base.LoginEventHandler(login);
            ShowCarPaneCommand.RaiseCanExecuteChanged();
            ShowTruckPaneCommand.RaiseCanExecuteChanged();
            ShowTrailerPaneCommand.RaiseCanExecuteChanged();
            ShowSparePartsCommand.RaiseCanExecuteChanged();
            ShowNumberPlatePaneCommand.RaiseCanExecuteChanged();
            ShowMapPaneCommand.RaiseCanExecuteChanged();
            ShowXServerMapPaneCommand.RaiseCanExecuteChanged();
            ShowVehicleModelPaneCommand.RaiseCanExecuteChanged();
            ShowVehicleBrandPaneCommand.RaiseCanExecuteChanged();
        }

        protected override void ActivatePaneDontSelect(Type paneType)
        {
            base.ActivatePaneDontSelect(paneType);
        }

        /// <summary>
        /// Each handler asks the region manager to navigate MainRegion to a relative URI spelled
        /// like the pane type's name, then calls ActivatePane with that type; the same two steps
        /// repeat in every handler below.
        /// </summary>
        [CommandSecurity]
        void OnShowCarPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("CarPane", UriKind.Relative));
            ActivatePane(typeof(CarPane));
        }

        [CommandSecurity]
        void OnShowTruckPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("TruckPane", UriKind.Relative));
            ActivatePane(typeof(TruckPane));
        }

        [CommandSecurity]
        void OnShowTrailerPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("TrailerPane", UriKind.Relative));
            ActivatePane(typeof(TrailerPane));
        }

        [CommandSecurity]
        void OnShowNumberPlatePaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("NumberPlatePane", UriKind.Relative));
            ActivatePane(typeof(NumberPlatePane));
        }

        [CommandSecurity]
        void OnShowMapPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("MapPane", UriKind.Relative));
            ActivatePane(typeof(MapPane));
        }

        [CommandSecurity]
        void OnShowXServerMapPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("XServerMapPane", UriKind.Relative));
            ActivatePane(typeof(XServerMapPane));
        }

        [CommandSecurity]
        void OnShowVehicleModelPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("VehicleModelPane", UriKind.Relative));
            ActivatePane(typeof(VehicleModelPane));
        }

        [CommandSecurity]
        void OnShowVehicleBrandPaneCommand()
        {
            RegionManager.RequestNavigate("MainRegion", new Uri("VehicleBrandPane", UriKind.Relative));
            ActivatePane(typeof(VehicleBrandPane));
        }
        //Create new SPareParts Pane
        void OnShowSparePartsCommand()
        {
            // Follows the same navigate-then-activate pair as the other handlers, for
            // SparePartsPane.
            RegionManager.RequestNavigate("MainRegion", new Uri("SparePartsPane", UriKind.Relative));
            ActivatePane(typeof(SparePartsPane));
        }
        #endregion
    }
}
