/*
 * Drives a WPF map pane that shows telematics vehicles as pins on a PTV xServer map, draws a
 * selected stored route between its pickup and destination, and shows a vehicle's recorded track.
 * InitialiseMap must run after the view has supplied WpfMap, because it creates the route, history
 * and transport layers that most other methods work on. LoadSettings, reached through the refresh
 * command, loads vehicle details and sets the flag that lets later account changes rebuild the
 * markers. Vehicle markers flow from MapItemAction.FilterMapCommand into MapItems and onto the
 * route layer, and clicks on pins or side-panel entries set SelectedItem and fill the Location
 * panel. Selecting a route clears the vehicles and places stops, with CalculateRoute guarded by
 * IsBusy, while LoadViewModel reads routes from the database according to the period and filter
 * flags.
 */
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Data.XLocate;
using WellaVo.Fleet.XServerMap;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.MessageService;
using Microsoft.Practices.Prism.Commands;
using Ptv.XServer.Controls.Map;
using Ptv.XServer.Controls.Map.Layers.Shapes;
using Ptv.XServer.Controls.Map.Symbols;
using Ptv.XServer.Controls.Map.Tools;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using System.Windows.Shapes;
using Omu.ValueInjecter;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.MaskedInput;
using Ptv.XServer.Controls.Map.Layers;
using Telerik.Windows.Controls.Map;
using WPFLocalizeExtension.Extensions;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using Category = WellaVo.Data.Models.Category;
using Polygon = Ptv.XServer.Controls.Map.Layers.Shapes.MapPolygon;
using Point = System.Windows.Point;
using Label = System.Windows.Controls.Label;

namespace WellaVo.Fleet
{
    [Export]
    public class XServerMapPaneViewModel : PaneViewModelBase
    {
        /// <summary>
        /// Number series entity that CheckForMandatoryData checks; it is also the format argument
        /// substituted into both notification messages.
        /// </summary>
        private const string NrSeriesEntityName = "RouteNo";
        private readonly int settingPanelMinWidth;
        private readonly SolidColorBrush settingPanelBackground;
        private readonly Thickness settingPanelMargin;
        private readonly SolidColorBrush settingPanelTextColor;
        private readonly SolidColorBrush settingPanelAddressTextColor;
        private readonly SolidColorBrush settingPanelAddressTextHoverColor;
        private readonly SolidColorBrush settingStyletronicHeadingRowColor;
        private readonly SolidColorBrush settingStyleTronicNormalRowColor;
        private readonly SolidColorBrush settingGridBorderColor;
        private readonly SolidColorBrush settingStyleTronicAlternateRowColor;
        private readonly FontWeight settingPanelTextTitleFontWeight;
        private readonly FontWeight settingPanelTextNormalFontWeight;
        private readonly double settingPanelOpacity;
        /// <summary>
        /// Opacity given to the inactive view-switch button; InitialiseMap and OnVehiclesCommand
        /// dim the vehicles button to this value while the route button stays at 1.
        /// </summary>
        private readonly double switchButtonsOpacity;
        private HistoryProvider historyProvider;
        private ItemPriceListDetail nightFare;
        private ItemPriceListDetail dayFare;
        private string ptvXServerToken;
        private string ptvXServerXRouteUrl;
        private string ptvXServerXMapUrl;
        private string ptvXServerXMapCopyright;
        private double ptvXServerCenterMapLat;
        private double ptvXServerCenterMapLng;
        private int ptvXServerCenterMapZoom;
        private List<TelematicsDeviceInfo> devicesList;
        /// <summary>
        /// Holds vehicle pins, coordinate markers and route stops. OnFilterMapCommand,
        /// OnGetHistoryCommandCommand and the form commands all clear it, so anything placed here
        /// lasts only until the next refilter or form action.
        /// </summary>
        private RouteLayer routeLayer;
        /// <summary>
        /// Cleared by ClearMapItems when GetMapItems runs before settings are loaded.
        /// </summary>
        private ShapeLayer transportLayer;
        /// <summary>
        /// Holds the arrows, balls and triangles of a device's recorded track; WpfMap_MouseUp
        /// treats a non-empty layer as meaning a history view is on screen.
        /// </summary>
        private ShapeLayer historyRouteLayer;
        private List<Point> routePoints;
        private int settingPanelWidth;
        private List<TelematicsDeviceInfo> filteredDevicesList;
        /// <summary>
        /// Maps a panel key such as "From_0" to its pin, and the same key plus "textBox" to its
        /// caption, so each waypoint panel has at most one marker pair on the route layer.
        /// </summary>
        private Dictionary<string, FrameworkElement> coordinateMarkersDictionary;
        /// <summary>
        /// Panel that the next AddCoordinateMarker call keys and labels its marker by;
        /// ProcessGeocodeResult sets it just before adding the marker.
        /// </summary>
        private PanelTag currentGridPanelTag;
        /// <summary>
        /// Created lazily by InitializeXLocateClient and then reused for every geocoding call.
        /// </summary>
        private XLocateWSClient xlocate;
        private bool isCargoBullChecked;
        private bool isStyletronicChecked;
        private bool internalTelematicChecked;
        /// <summary>
        /// Set once by LoadSettings. Until then GetMapItems first empties the transport layer, and
        /// account changes only store the new value without refiltering.
        /// </summary>
        private bool settingsLoaded;
        private Category carCategory;
        private Category trailerCategory;
        private Category truckCategory;
        private PTVReverseGeocodeProvider reverseProvider;
        private FieldsMapping truckMapping;
        private FieldsMapping trailerMapping;
        private FieldsMapping carMapping;
        private FieldsMapping cashDeskMapping;
        /// <summary>
        /// Snapshot of all vehicle detail rows taken in LoadSettings and passed to every filter
        /// call; it stays null until the first refresh.
        /// </summary>
        private List<VehicleDetail> vehicleDetailList;
        private int? selectedStyletronicAccount;
        private Route selectedRoute;
        private MapItem selectedItem;
        /// <summary>
        /// Format string with one placeholder, filled with NrSeriesEntityName in
        /// CheckForMandatoryData.
        /// </summary>
        private string numberSeriesHasExpiredNotificationMessage;
        private string noOpenNumberSeries;
        private EventHandler eventHandler;
        private Style linkLabelStyle;
        private StackPanel location;
        private WpfMap wpfMap;
        private Grid dynamicGrid;
        private ObservableCollection<Route> routes;
        private Canvas mapCanvas;
        private Style linkButtonStyle;
        private Style flatButtonStyle;
        private bool isVehiclesButtonEnabled;
        private bool isRouteButtonEnabled;
        private double routeButtonOpacity;
        private double vehiclesButtonOpacity;
        private Visibility vehiclesButtonsVisibility;
        private bool allChecked;
        private DelegateCommand vehiclesCommand;
        private DelegateCommand clearHistoryCommand;
        private DelegateCommand<MapItem> getCurrentAddressCommand;
        private DelegateCommand<MapItem> getHistoryCommand;
        private DelegateCommand clearSelectionCommand;
        private List<MapItem> mapItems;
        private bool textToggle;
        private bool isRouteSelected;
        private string searchItem;
        private StackPanel mainPanel;
        private string searchLabel;
        private MapItemAction mapItemAction;
        /// <summary>
        /// Bounds of the history query; OnGetHistoryCommandCommand runs the query only when both
        /// this and HistoryToDate hold a value.
        /// </summary>
        private DateTime? historyFromDate;
        private DateTime? historyToDate;
        private bool hasHistory;
        private string currencyCode;
        private bool isBusy;

        /// <summary>
        /// Sets styling values, commands and starting data. The telematics device list and the day
        /// and night fares are read synchronously here, so constructing the view model waits for
        /// both calls to return.
        /// </summary>
        public XServerMapPaneViewModel()
        {
            settingPanelMinWidth = 200;
            // Black at 60% opacity, used as the background of the address result panels built in
            // AddAddressResultPanel.
            settingPanelBackground = new SolidColorBrush { Color = Colors.Black, Opacity = 0.6 };
            settingPanelMargin = new Thickness(1, 1, 1, 1);
            settingPanelTextColor = new SolidColorBrush(Colors.White);
            settingPanelAddressTextColor = new SolidColorBrush(Colors.Aqua);
            settingPanelAddressTextHoverColor = new SolidColorBrush(Colors.Yellow);
            settingStyletronicHeadingRowColor = new SolidColorBrush(Colors.LightBlue);
            settingStyleTronicNormalRowColor = new SolidColorBrush(Colors.White);
            settingGridBorderColor = new SolidColorBrush(Colors.LightGray);
            settingStyleTronicAlternateRowColor = new SolidColorBrush(Colors.WhiteSmoke);
            settingPanelTextTitleFontWeight = FontWeights.Bold;
            settingPanelTextNormalFontWeight = FontWeights.Normal;
            settingPanelOpacity = 1;
            switchButtonsOpacity = 0.5;
            historyProvider = new HistoryProvider();
            settingPanelWidth = 250;
            reverseProvider = new PTVReverseGeocodeProvider();

            // Localization resources
            numberSeriesHasExpiredNotificationMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage", (IValueConverter)null, null);
            noOpenNumberSeries = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:NoOpenNumberSeries", (IValueConverter)null, null);

            mapItems = new List<MapItem>();
            mapItemAction = new MapItemAction();

            // The history window defaults to the two days before construction: constructed at
            // noon, the window runs from noon two days earlier up to that noon.
            DateTime weekStart = DateTime.Now.AddDays(-2);
            historyFromDate = weekStart;
            historyToDate = DateTime.Now;

            // Company categories; numbers 3, 2 and 1 are taken below as car, trailer and truck,
            // and a number that is absent leaves its field null.
            var categories = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.CompanyCategory);

            // These three base-class flags are the first three arguments of FilterMapCommand, so
            // every source is included in the first filter.
            StyletronicChecked = TransAM = CashDeskChecked = true;
            // Exposes ReloadGridHandler as a property so it can be bound or subscribed from
            // outside this class.
            EventHandler = ReloadGridHandler;

            carCategory = categories.FirstOrDefault(x => x.No == 3);
            trailerCategory = categories.FirstOrDefault(x => x.No == 2);
            truckCategory = categories.FirstOrDefault(x => x.No == 1);

            // Refresh reloads settings before refiltering, while the internal telematics filter
            // command only refilters with the settings already loaded.
            RefreshCommand = new DelegateCommand(RefreshCommandExecute);
            FilterInternalTelematicsCommand = new DelegateCommand(OnFilterMapCommand);
            TextToggle = true;
            IsStyletronicChecked = IsCargoBullChecked = IsInternalTelematics = true;
            ClearHistoryCommand = new DelegateCommand(OnClearHistoryCommand);
            GetCurrentAddressCommand = new DelegateCommand<MapItem>(OnGetCurrentAddressCommand);
            GetHistoryCommand = new DelegateCommand<MapItem>(OnGetHistoryCommandCommand);
            VehiclesCommand = new DelegateCommand(OnVehiclesCommand, () => true);
            ViewFilterChangeCommand = new DelegateCommand<string>(OnViewFilterChangeExecute);
            // Clear, Edit and Delete can run only with a selected route and Add only while
            // ShowRoute is true; the SelectedRoute and ShowRoute setters raise CanExecuteChanged
            // so these buttons follow.
            ClearSelectionCommand = new DelegateCommand(OnClearSelectionCommand, () => SelectedRoute != null);
            ClearRoute = new DelegateCommand(OnClearSelectionCommand);
            AddCommand = new DelegateCommand(OnAddCommand, () => ShowRoute);
            EditCommand = new DelegateCommand(OnEditCommand, () => SelectedRoute != null);
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => SelectedRoute != null);
            coordinateMarkersDictionary = new Dictionary<string, FrameworkElement>();
            var rtc = new TelematicsService();
            // Devices whose plate equals the empty string are dropped and the rest sorted by
            // plate; a null plate is kept, since null is not equal to string.Empty.
            devicesList = rtc.GetAllDevices().Where(d => d.PlateNo != string.Empty).OrderBy(d => d.PlateNo).ToList();

            // A separate copy, so changing the filtered list leaves devicesList as loaded.
            filteredDevicesList = new List<TelematicsDeviceInfo>(devicesList);

            GetDayAndNightFare();

            // Reverse geocoding finishes asynchronously; this handler reads the result and fills
            // the address panel.
            reverseProvider.ReverseGeocodingCompleted += ReverseProvider_ReverseGeocodingCompleted;
            Providers = new List<string>();
            Providers.Add("PTV");
            SelectedProvider = "PTV";
        }

        public EventHandler EventHandler
        {
            get
            {
                return eventHandler;
            }

            set
            {
                if (Equals(eventHandler, value))
                {
                    return;
                }

                eventHandler = value;
                OnPropertyChanged("EventHandler");
            }
        }

        /// <summary>
        /// Changing the account refilters the markers only after LoadSettings has run; before that
        /// the value is stored and used by the next refilter.
        /// </summary>
        public int? SelectedStyletronicAccount
        {
            get
            {
                return selectedStyletronicAccount;
            }

            set
            {
                if (selectedStyletronicAccount == value)
                {
                    return;
                }

                if (value != selectedStyletronicAccount)
                {
                    SetProperty(ref selectedStyletronicAccount, value);
                    if (settingsLoaded)
                    {
                        GetMapItems();
                    }
                }
            }
        }

        /// <summary>
        /// Returns the shared ReloadGridEvent instance, so every reader gets the same object.
        /// </summary>
        public ReloadGridEvent ReloadGrid
        {
            get
            {
                return ReloadGridEvent.Instance;
            }
        }

        public Style LinkLabelStyle
        {
            get
            {
                return linkLabelStyle;
            }

            set
            {
                if (Equals(linkLabelStyle, value))
                {
                    return;
                }

                linkLabelStyle = value;
                OnPropertyChanged("LinkLabelStyle");
            }
        }

        public StackPanel Location
        {
            get
            {
                return location;
            }

            set
            {
                if (Equals(location, value))
                {
                    return;
                }

                location = value;
                OnPropertyChanged("Location");
            }
        }

        public WpfMap WpfMap
        {
            get
            {
                return wpfMap;
            }

            set
            {
                if (Equals(wpfMap, value))
                {
                    return;
                }

                wpfMap = value;
                OnPropertyChanged("WpfMap");
            }
        }

        public Grid DynamicGrid
        {
            get
            {
                return dynamicGrid;
            }

            set
            {
                if (Equals(dynamicGrid, value))
                {
                    return;
                }

                dynamicGrid = value;
                OnPropertyChanged("DynamicGrid");
            }
        }

        public ObservableCollection<Route> Routes
        {
            get
            {
                return routes;
            }

            set
            {
                if (Equals(routes, value))
                {
                    return;
                }

                routes = value;
                OnPropertyChanged("Routes");
            }
        }

        public Canvas MapCanvas
        {
            get
            {
                return mapCanvas;
            }

            set
            {
                if (Equals(mapCanvas, value))
                {
                    return;
                }

                mapCanvas = value;
                OnPropertyChanged("MapCanvas");
            }
        }

        public Style LinkButtonStyle
        {
            get
            {
                return linkButtonStyle;
            }

            set
            {
                if (Equals(linkButtonStyle, value))
                {
                    return;
                }

                linkButtonStyle = value;
                OnPropertyChanged("LinkButtonStyle");
            }
        }

        public Style FlatButtonStyle
        {
            get
            {
                return flatButtonStyle;
            }

            set
            {
                if (Equals(flatButtonStyle, value))
                {
                    return;
                }

                flatButtonStyle = value;
                OnPropertyChanged("FlatButtonStyle");
            }
        }

        public bool IsVehiclesButtonEnabled
        {
            get
            {
                return isVehiclesButtonEnabled;
            }

            set
            {
                if (isVehiclesButtonEnabled == value)
                {
                    return;
                }

                isVehiclesButtonEnabled = value;
                OnPropertyChanged("IsVehiclesButtonEnabled");
            }
        }

        public bool IsRouteButtonEnabled
        {
            get
            {
                return isRouteButtonEnabled;
            }

            set
            {
                if (isRouteButtonEnabled == value)
                {
                    return;
                }

                isRouteButtonEnabled = value;
                OnPropertyChanged("IsRouteButtonEnabled");
            }
        }

        public double RouteButtonOpacity
        {
            get
            {
                return routeButtonOpacity;
            }

            set
            {
                if (routeButtonOpacity == value)
                {
                    return;
                }

                routeButtonOpacity = value;
                OnPropertyChanged("RouteButtonOpacity");
            }
        }

        public double VehiclesButtonOpacity
        {
            get
            {
                return vehiclesButtonOpacity;
            }

            set
            {
                if (vehiclesButtonOpacity == value)
                {
                    return;
                }

                vehiclesButtonOpacity = value;
                OnPropertyChanged("VehiclesButtonOpacity");
            }
        }

        public Visibility VehiclesButtonsVisibility
        {
            get
            {
                return vehiclesButtonsVisibility;
            }

            set
            {
                if (vehiclesButtonsVisibility == value)
                {
                    return;
                }

                vehiclesButtonsVisibility = value;
                OnPropertyChanged("VehiclesButtonsVisibility");
            }
        }

        public bool AllChecked
        {
            get
            {
                return allChecked;
            }

            set
            {
                if (allChecked == value)
                {
                    return;
                }

                allChecked = value;
                OnPropertyChanged("AllChecked");
            }
        }

        public bool IsCargoBullChecked
        {
            get
            {
                return isCargoBullChecked;
            }

            set
            {
                if (isCargoBullChecked == value)
                {
                    return;
                }

                SetProperty(ref isCargoBullChecked, value);
            }
        }

        public bool IsStyletronicChecked
        {
            get
            {
                return isStyletronicChecked;
            }

            set
            {
                if (isStyletronicChecked == value)
                {
                    return;
                }

                SetProperty(ref isStyletronicChecked, value);
            }
        }

        public bool IsInternalTelematics
        {
            get
            {
                return internalTelematicChecked;
            }

            set
            {
                if (internalTelematicChecked == value)
                {
                    return;
                }

                SetProperty(ref internalTelematicChecked, value);
            }
        }

        public DelegateCommand VehiclesCommand
        {
            get
            {
                return vehiclesCommand;
            }

            set
            {
                if (Equals(vehiclesCommand, value))
                {
                    return;
                }

                vehiclesCommand = value;
                OnPropertyChanged("VehiclesCommand");
            }
        }

        public DelegateCommand ClearHistoryCommand
        {
            get
            {
                return clearHistoryCommand;
            }

            set
            {
                if (Equals(clearHistoryCommand, value))
                {
                    return;
                }

                clearHistoryCommand = value;
                OnPropertyChanged("ClearHistoryCommand");
            }
        }

        public DelegateCommand<MapItem> GetCurrentAddressCommand
        {
            get
            {
                return getCurrentAddressCommand;
            }

            set
            {
                if (Equals(getCurrentAddressCommand, value))
                {
                    return;
                }

                getCurrentAddressCommand = value;
                OnPropertyChanged("GetCurrentAddressCommand");
            }
        }

        public DelegateCommand<MapItem> GetHistoryCommand
        {
            get
            {
                return getHistoryCommand;
            }

            set
            {
                if (Equals(getHistoryCommand, value))
                {
                    return;
                }

                getHistoryCommand = value;
                OnPropertyChanged("GetHistoryCommand");
            }
        }

        public DelegateCommand ClearSelectionCommand
        {
            get
            {
                return clearSelectionCommand;
            }

            set
            {
                if (Equals(clearSelectionCommand, value))
                {
                    return;
                }

                clearSelectionCommand = value;
                OnPropertyChanged("ClearSelectionCommand");
            }
        }

        public List<MapItem> MapItems
        {
            get
            {
                return mapItems;
            }

            set
            {
                if (Equals(mapItems, value))
                {
                    return;
                }

                mapItems = value;
                OnPropertyChanged("MapItems");
            }
        }

        public bool TextToggle
        {
            get
            {
                return textToggle;
            }

            set
            {
                if (textToggle == value)
                {
                    return;
                }

                textToggle = value;
                OnPropertyChanged("TextToggle");
            }
        }

        /// <summary>
        /// True exactly when SelectedRoute is non-null; the SelectedRoute setter keeps it in step.
        /// </summary>
        public bool IsRouteSeleted
        {
            get
            {
                return isRouteSelected;
            }

            set
            {
                if (isRouteSelected == value)
                {
                    return;
                }

                isRouteSelected = value;
                OnPropertyChanged("IsRouteSeleted");
            }
        }

        public Route SelectedRoute
        {
            get
            {
                return selectedRoute;
            }

            set
            {
                if (Equals(selectedRoute, value))
                {
                    return;
                }

                // The field is stored first because the command predicates, DrawRoute and the
                // PickupLocation and DestinationLocation getters all read SelectedRoute. DrawRoute
                // then clears the vehicle items and places stops or asks for a route, after which
                // the vehicle selection is dropped.
                SetProperty(ref selectedRoute, value);
                (EditCommand as DelegateCommand).RaiseCanExecuteChanged();
                (DeleteCommand as DelegateCommand).RaiseCanExecuteChanged();
                ClearSelectionCommand.RaiseCanExecuteChanged();
                DrawRoute();
                IsRouteSeleted = value != null;
                SelectedItem = null;
                // Both locations are computed from SelectedRoute and have no setters, so their
                // change is announced here by hand.
                OnPropertyChanged("PickupLocation");
                OnPropertyChanged("DestinationLocation");
            }
        }

        public string SearchItem
        {
            get
            {
                return searchItem;
            }

            set
            {
                if (string.Equals(searchItem, value, StringComparison.Ordinal))
                {
                    return;
                }

                searchItem = value;
                OnPropertyChanged("SearchItem");
            }
        }

        public StackPanel MainPanel
        {
            get
            {
                return mainPanel;
            }

            set
            {
                if (Equals(mainPanel, value))
                {
                    return;
                }

                mainPanel = value;
                OnPropertyChanged("MainPanel");
            }
        }

        public MapItem SelectedItem
        {
            get
            {
                return selectedItem;
            }

            set
            {
                if (Equals(selectedItem, value))
                {
                    return;
                }

                // Selecting or clearing an item also refreshes IsSeletedItem and the history
                // command, and HasHistotry is recomputed from the new item.
                SetProperty(ref selectedItem, value);
                OnPropertyChanged(() => IsSeletedItem);
                GetHistoryCommand.RaiseCanExecuteChanged();
                // History is offered only for an item with a telematics provider; no item, or an
                // item whose Provider is None, turns it off.
                HasHistotry = selectedItem != null && selectedItem.Provider != TelematicsProvider.None;
                OnPropertyChanged("IsSeletedItem");
            }
        }

        public bool IsSeletedItem
        {
            get
            {
                return SelectedItem != null;
            }
        }

        public string SearchLabel
        {
            get
            {
                return searchLabel;
            }

            set
            {
                if (string.Equals(searchLabel, value, StringComparison.Ordinal))
                {
                    return;
                }

                searchLabel = value;
                OnPropertyChanged("SearchLabel");
            }
        }

        public MapItemAction MapItemAction
        {
            get
            {
                return mapItemAction;
            }

            set
            {
                if (Equals(mapItemAction, value))
                {
                    return;
                }

                mapItemAction = value;
                OnPropertyChanged("MapItemAction");
            }
        }

        /// <summary>
        /// The override refreshes the Add command, whose CanExecute reads ShowRoute, each time the
        /// value is set.
        /// </summary>
        public override bool ShowRoute
        {
            get
            {
                return base.ShowRoute;
            }
            set
            {
                base.ShowRoute = value;
                (AddCommand as DelegateCommand)?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Null unless a route is selected and both pickup coordinates are present; a route with
        /// only one of them gives null and is handled like a missing stop.
        /// </summary>
        public Telerik.Windows.Controls.Map.Location? PickupLocation
        {
            get
            {
                if (SelectedRoute != null && SelectedRoute.PickupLatitude.HasValue
                    && SelectedRoute.PickupLongitude.HasValue)
                {
                    return new Telerik.Windows.Controls.Map.Location(
                        SelectedRoute.PickupLatitude.Value,
                        SelectedRoute.PickupLongitude.Value);
                }

                return null;
            }
        }

        /// <summary>
        /// Same rule for the destination. The Telerik Location takes latitude first, while the map
        /// points built from it put longitude in X.
        /// </summary>
        public Telerik.Windows.Controls.Map.Location? DestinationLocation
        {
            get
            {
                if (SelectedRoute != null && SelectedRoute.DestinationLongitude.HasValue
                    && SelectedRoute.DestinationLatitude.HasValue)
                {
                    return new Telerik.Windows.Controls.Map.Location(
                        SelectedRoute.DestinationLatitude.Value,
                        SelectedRoute.DestinationLongitude.Value);
                }

                return null;
            }
        }

        public DateTime? HistoryFromDate
        {
            get
            {
                return historyFromDate;
            }

            set
            {
                if (Equals(historyFromDate, value))
                {
                    return;
                }

                historyFromDate = value;
                OnPropertyChanged("HistoryFromDate");
            }
        }

        public DateTime? HistoryToDate
        {
            get
            {
                return historyToDate;
            }

            set
            {
                if (Equals(historyToDate, value))
                {
                    return;
                }

                historyToDate = value;
                OnPropertyChanged("HistoryToDate");
            }
        }

        /// <summary>
        /// Written only by the SelectedItem setter.
        /// </summary>
        public bool HasHistotry
        {
            get
            {
                return hasHistory;
            }

            set
            {
                if (hasHistory == value)
                {
                    return;
                }

                hasHistory = value;
                OnPropertyChanged("HasHistotry");
            }
        }

        public string CurrencyCode
        {
            get
            {
                return currencyCode;
            }

            set
            {
                if (string.Equals(currencyCode, value, StringComparison.Ordinal))
                {
                    return;
                }

                currencyCode = value;
                OnPropertyChanged("CurrencyCode");
            }
        }

        public bool IsBusy
        {
            get
            {
                return isBusy;
            }

            set
            {
                if (isBusy == value)
                {
                    return;
                }

                isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Depth-first search of the visual tree for the first element of type T. With an empty
        /// name the first T found wins; with a name, a T whose Name differs is skipped and its own
        /// children are not searched, while elements of other types are descended into. Returns
        /// null for a null parent or when nothing matches; DisplayAddressPannel uses it to look for
        /// the "CurrentAddress" label inside Location.
        /// </summary>
        public T FindChild<T>(DependencyObject parent, string childName)
        where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            T foundChild = null;
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                var childType = child as T;
                if (childType == null)
                {
                    foundChild = FindChild<T>(child, childName);

                    if (foundChild != null)
                    {
                        break;
                    }
                }
                else if (!string.IsNullOrEmpty(childName))
                {
                    var frameworkElement = child as FrameworkElement;

                    if (frameworkElement != null && frameworkElement.Name == childName)
                    {
                        foundChild = (T)child;
                        break;
                    }
                }
                else
                {
                    foundChild = (T)child;
                    break;
                }
            }

            return foundChild;
        }

        /// <summary>
        /// Must run after WpfMap is set and before anything that touches the route, history or
        /// transport layers, because those are created here.
        /// </summary>
        public void InitialiseMap()
        {
            ptvXServerToken = ValteMexSettings.XServerToken;
            ptvXServerXRouteUrl = ValteMexSettings.XServerXRouteUrl;
            ptvXServerXMapUrl = ValteMexSettings.XServerXMapUrl;
            ptvXServerXMapCopyright = ValteMexSettings.XServerXMapCopyright;

            using (WellaVoDbContext context = new WellaVoDbContext())
            {
                NumberFormatInfo numberFormat = new NumberFormatInfo();
                numberFormat.NumberGroupSeparator = ".";

                // Single throws if a setup key is missing or stored twice, so InitialiseMap fails
                // when any of the three center entries is absent. The latitude and longitude are
                // parsed with a fresh NumberFormatInfo, whose decimal separator is a period
                // whatever the user's culture is.
                ptvXServerCenterMapLat = Convert.ToDouble(context.CurrentSetup.Single(s => s.Name.Equals("XServer.CenterMapLat")).Value, numberFormat);
                ptvXServerCenterMapLng = Convert.ToDouble(context.CurrentSetup.Single(s => s.Name.Equals("XServer.CenterMapLng")).Value, numberFormat);
                ptvXServerCenterMapZoom = Convert.ToInt32(context.CurrentSetup.Single(s => s.Name.Equals("XServer.CenterMapZoom")).Value);
            }

            // One field mapping per vehicle category plus the cash desk; their captions feed
            // SetSearchLabel.
            truckMapping = new VehicleFieldsMapping(VehicleCategoryEnum.Truck);
            trailerMapping = new VehicleFieldsMapping(VehicleCategoryEnum.Trailer);
            carMapping = new VehicleFieldsMapping(VehicleCategoryEnum.Car);
            cashDeskMapping = new VehicleFieldsMapping(VehicleCategoryEnum.None, true);

            WpfMap.XMapUrl = ptvXServerXMapUrl;
            // The xServer credentials are the user name "xtok", a colon, and the token from the
            // settings.
            WpfMap.XMapCredentials = "xtok:" + ptvXServerToken;
            WpfMap.XMapCopyright = ptvXServerXMapCopyright;

            CenterMapDefaultLocation();

            transportLayer = new ShapeLayer("TransportLayer");
            transportLayer.Caption = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:LayerTransport", (IValueConverter)null, null);
            historyRouteLayer = new ShapeLayer("HistoryRouteLayer");
            historyRouteLayer.Caption = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:LayerHistoryRoute", (IValueConverter)null, null);

            // The route layer receives this view model, so it can call back into it.
            routeLayer = new RouteLayer(WpfMap, ptvXServerXRouteUrl, this);
            // Layers are added in this order: route, history route, transport.
            WpfMap.Layers.Add(routeLayer);

            WpfMap.Layers.Add(historyRouteLayer);
            WpfMap.Layers.Add(transportLayer);

            // The pane starts in route view: route button enabled at full opacity, vehicles button
            // disabled and dimmed to switchButtonsOpacity. OnVehiclesCommand returns to this same
            // state.
            IsRouteButtonEnabled = true;
            IsVehiclesButtonEnabled = false;
            RouteButtonOpacity = 1;
            VehiclesButtonOpacity = switchButtonsOpacity;
            VehiclesButtonsVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Routes are loaded with their invoice, services with their service, client and plate
        /// included, so those navigation properties are already filled once the context is
        /// disposed. With the period filter on, routes are limited to pickup times from StartDate
        /// to endDate inclusive. Otherwise a stored search expression is used. Routes ends up as
        /// the context's Local collection and holds only what was loaded, so it is empty when no
        /// branch loads anything.
        /// </summary>
        public override void LoadViewModel()
        {
            using (WellaVoDbContext context = new WellaVoDbContext())
            {
                // Open is checked before All and All before Uninvoiced, so when several flags are
                // set the first one in that order decides the query.
                if (PeriodChecked.HasValue && PeriodChecked.Value)
                {
                    if (OpenChecked)
                    {
                        context.Route.Include(x => x.Invoice).Include(x => x.RouteServiceLink.Select(p => p.Service)).
                            Include(x => x.Client).Include(x => x.NumberPlate).
                            Where(x => x.ClientPickUpTime >= StartDate &&
                            x.ClientPickUpTime <= endDate &&
                            x.RouteEndTime == null).Load();
                    }
                    else if (AllChecked)
                    {
                        context.Route.Include(x => x.Invoice).Include(x => x.RouteServiceLink.Select(p => p.Service)).
                            Include(x => x.Client).Include(x => x.NumberPlate).
                            Where(x => x.ClientPickUpTime >= StartDate &&
                            x.ClientPickUpTime <= endDate).Load();
                    }
                    else if (UninvoiceChecked)
                    {
                        context.Route.Include(x => x.Invoice).Include(x => x.RouteServiceLink.Select(p => p.Service)).
                            Include(x => x.Client).Include(x => x.NumberPlate).
                            Where(x => x.ClientPickUpTime >= StartDate &&
                            x.ClientPickUpTime <= endDate &&
                            x.InvoiceId == null).Load();
                    }
                    else
                    {
                        Routes = new ObservableCollection<Route>();
                    }

                    Routes = context.Route.Local;
                }
                else if (SearchLambdaExpression != null)
                {
                    // The stored expression is used as a Route predicate; OnKeyUpCommand builds it
                    // with GetLambdaExpression<Route>.
                    context.Route.Include(x => x.Invoice).Include(x => x.RouteServiceLink.Select(p => p.Service)).
                        Include(x => x.Client).Include(x => x.NumberPlate).
                        Where((SearchLambdaExpression as Expression<Func<Route, bool>>)).Load();
                    Routes = context.Route.Local;
                }

                Routes = context.Route.Local;
                // Currency code of the master company, read through the same context.
                CurrencyCode = context.GetMasterCompanyCurrency().Code;
            }
        }

        /// <summary>
        /// Adds one notification if the RouteNo number series has expired and another if it has no
        /// open series; both can be added in one call.
        /// </summary>
        public override void CheckForMandatoryData()
        {
            using (WellaVoDbContext context = new WellaVoDbContext())
            {
                if (NumberSeriesDatabaseHelper.NumberSeriesHasExpired(context, NrSeriesEntityName))
                {
                    NotificationMessages.Add(string.Format(numberSeriesHasExpiredNotificationMessage, NrSeriesEntityName));
                }

                if (!NumberSeriesDatabaseHelper.HasOpenNumberSeries(context, NrSeriesEntityName))
                {
                    NotificationMessages.Add(string.Format(noOpenNumberSeries, NrSeriesEntityName));
                }
            }
        }

        /// <summary>
        /// Skips the reload while a vehicle or a route is selected, so a refresh does not replace
        /// what the user is looking at. Otherwise it reloads the routes and refilters the markers,
        /// keeping the map view: center and zoom are captured before LoadViewModel and written back
        /// after it.
        /// </summary>
        public void ReloadGridHandler(object sender, EventArgs args)
        {
            if (IsSeletedItem)
            {
                return;
            }

            if (SelectedRoute != null)
            {
                return;
            }

            Point mapCenter = WpfMap.CurrentCenter;
            var mapZoom = WpfMap.CurrentZoomLevel;
            var route = SelectedRoute;
            LoadViewModel();
            if (route != null)
            {
                SelectedRoute = Routes.FirstOrDefault(x => x.Id == route.Id);
            }

            WpfMap.Center = mapCenter;
            WpfMap.ZoomLevel = mapZoom;

            if (route == null)
            {
                GetMapItems();
            }
        }

        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            // Enter builds a search expression from the current input and reloads; LoadViewModel
            // uses that expression only while the period filter is off.
            if (e.Key == Key.Return)
            {
                SearchLambdaExpression = GetLambdaExpression<Route>();
                LoadViewModel();
            }
        }

        /// <summary>
        /// Rebuilds the Location panel with one entry for each map item whose device number,
        /// employee name or plate contains the search text. string.Contains compares ordinally and
        /// is case sensitive, so "AB" matches plate "XAB12" but not "ab12". Null or empty text
        /// leaves the panel as it is.
        /// </summary>
        public void FindPlateNumber()
        {
            if (SearchItem == null || SearchItem.Equals(string.Empty))
            {
                return;
            }

            Location.Children.Clear();

            foreach (var mapItem in MapItems)
            {
                if ((mapItem.DeviceNo != null && mapItem.DeviceNo.Contains(SearchItem)) ||
                    (mapItem.EmployeeName != null && mapItem.EmployeeName.Contains(SearchItem)) ||
                    (mapItem.PlateNo != null && mapItem.PlateNo.Contains(SearchItem)))
                {
                    DisplayInfoPannel(mapItem);
                }
            }
        }

        public void WpfMap_MouseUp(object sender, MouseButtonEventArgs e)
        {
            bool flag = false;

            // Finds whether the click landed on a vehicle pin on the route layer; only a click
            // elsewhere on the map resets the selection.
            foreach (UIElement item in routeLayer.Shapes)
            {
                if (item.IsMouseOver)
                {
                    if (item is PtvCustomPin)
                    {
                        flag = true;
                    }
                }
            }

            if (!flag)
            {
                Location.Children.Clear();

                if (historyRouteLayer.Shapes.Count > 0)
                {
                    // OnFilterMapCommand rebuilds the full marker set, undoing the narrowing of
                    // MapItems that OnGetHistoryCommandCommand applies while a track is shown.
                    OnFilterMapCommand();
                }
                else
                {
                    // Without a history view, each item only has its toggle turned off and its
                    // image refreshed, leaving the markers in place.
                    foreach (var item in MapItems)
                    {
                        item.ToggleButton = false;
                        item.UpdateImage();
                    }
                }

                historyRouteLayer.Shapes.Clear();
                SelectedItem = null;
            }
        }

        /// <summary>
        /// Appends a "current address" block and a "location" block to the Location panel. It
        /// returns at once when a label named "CurrentAddress" is already in the panel, so repeated
        /// reverse-geocode results do not stack up until the panel is cleared.
        /// </summary>
        public void DisplayAddressPannel(string address, string location)
        {
            StackPanel addressContainer;
            TextBlock addressTextBlock;
            StackPanel locationContainer;
            TextBlock locationTextBlock;
            Label locationLabel;

            Label addressLabel;
            if (FindChild<Label>(Location, "CurrentAddress") != null)
            {
                return;
            }

            addressContainer = new StackPanel()
            {
                Orientation = Orientation.Vertical,
                Margin = settingPanelMargin,
            };

            addressLabel = new Label()
            {
                Content = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CurrentAddress", (IValueConverter)null, null),
                FontWeight = settingPanelTextTitleFontWeight,
                Foreground = settingPanelTextColor,
                Name = "CurrentAddress"
            };

            addressTextBlock = new TextBlock()
            {
                Text = address,
                Foreground = settingPanelTextColor,
                Width = settingPanelWidth,
                Padding = new Thickness(5),
                TextWrapping = TextWrapping.Wrap,
            };

            addressContainer.Children.Add(addressLabel);
            addressContainer.Children.Add(addressTextBlock);
            Location.Children.Add(addressContainer);
            locationContainer = new StackPanel()
            {
                Orientation = Orientation.Vertical,
                Margin = settingPanelMargin,
            };

            locationLabel = new Label()
            {
                Content = string.Format("{0}:", LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Location", (IValueConverter)null, null)),
                FontWeight = settingPanelTextTitleFontWeight,
                Foreground = settingPanelTextColor,
                Name = "CurrentLocation"
            };

            locationTextBlock = new TextBlock()
            {
                Text = location,
                Foreground = settingPanelTextColor,
                Width = settingPanelWidth,
                Padding = new Thickness(5),
                TextWrapping = TextWrapping.Wrap,
            };

            locationContainer.Children.Add(locationLabel);
            locationContainer.Children.Add(locationTextBlock);
            Location.Children.Add(locationContainer);
        }

        /// <summary>
        /// Builds the search hint once, from the captions of all four field mappings, skipping
        /// empty captions and any caption already contained in the text built so far. Captions
        /// "Plate", "Driver", "Plate" give "By Plate,Driver". Because the check is a substring
        /// test, a caption that appears inside an earlier one is also skipped.
        /// </summary>
        public void SetSearchLabel()
        {
            if (string.IsNullOrEmpty(SearchLabel))
            {
                List<string> captionList = new List<string>();
                captionList.AddRange(truckMapping.Captions);
                captionList.AddRange(trailerMapping.Captions);
                captionList.AddRange(carMapping.Captions);
                captionList.AddRange(cashDeskMapping.Captions);

                SearchLabel = "By ";
                foreach (string caption in captionList)
                {
                    if (!string.IsNullOrEmpty(caption) && !SearchLabel.Contains(caption))
                    {
                        SearchLabel += caption + ",";
                    }
                }

                // Removes the trailing comma left by the last appended caption.
                SearchLabel = SearchLabel.TrimEnd(',');
            }
        }
      
        /// <summary>
        /// Before settings are loaded the transport layer is emptied first; in both cases the
        /// markers are then rebuilt from a fresh filter.
        /// </summary>
        public void GetMapItems()
        {
            if (!settingsLoaded)
            {
                ClearMapItems();
            }

            OnFilterMapCommand();
        }

        /// <summary>
        /// Settings are loaded first so the filter runs with the vehicle details and the
        /// settingsLoaded flag already set.
        /// </summary>
        public void RefreshCommandExecute()
        {
            LoadSettings();
            GetMapItems();
        }

        /// <summary>
        /// Replaces the panel contents with the shared DynamicGrid, whatever item is passed.
        /// </summary>
        public void DisplayVehiclePanel(MapItem vehicle)
        {
            Location.Children.Clear();
            Location.Children.Add(DynamicGrid);
        }

        /// <summary>
        /// Unlike Marker_MouseDown it does not set ToggleButton, so the item's image is refreshed
        /// with its current toggle state, and every other item is untoggled.
        /// </summary>
        public void ShowItemDetails(MapItem data)
        {
            SelectedItem = data;
            data.UpdateImage();
            ClearPopUps(data);
            DisplayVehiclePanel(data);
        }

        /// <summary>
        /// Switches back to the vehicle view: the same button state InitialiseMap sets, plus a
        /// reset of the route layer.
        /// </summary>
        private void OnVehiclesCommand()
        {
            IsRouteButtonEnabled = true;
            IsVehiclesButtonEnabled = false;
            RouteButtonOpacity = 1;
            VehiclesButtonOpacity = switchButtonsOpacity;
            routeLayer.Reset();
            VehiclesButtonsVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Places a hand-cursor pin for the item and a centered caption over it on the given layer.
        /// The caption font size is 40% of the pin width and the shadow depth and blur 12.5%: a pin
        /// 30 wide gives a 12-point caption with 3.75 shadow.
        /// </summary>
        private void AddMarker(ShapeLayer layer, MapItem item)
        {
            PtvCustomPin pin = new PtvCustomPin(item);
            pin.Cursor = Cursors.Hand;
            // This class always puts longitude in X and latitude in Y for map points.
            Point point = new Point(item.Location.Longitude, item.Location.Latitude);
            ShapeCanvas.SetLocation(pin, point);
            ShapeCanvas.SetAnchor(pin, LocationAnchor.RightBottom);

            // Each pin gets its own handler, and the layer is cleared before markers are re-added,
            // so removed pins are not left listening in the layer.
            pin.MouseDown += Marker_MouseDown;

            layer.Shapes.Add(pin);

            TextBlock text = new TextBlock()
            {
                Text = item.Caption,
                Foreground = new SolidColorBrush(Colors.Black),
                Background = new SolidColorBrush() { Color = Colors.White, Opacity = 0.4 },
                FontSize = pin.Width * 0.4,
                FontWeight = FontWeight.FromOpenTypeWeight(600),
                Effect = new DropShadowEffect
                {
                    ShadowDepth = 0.125 * pin.Width,
                    Direction = 45,
                    Color = Colors.White,
                    Opacity = 0.5,
                    BlurRadius = 0.125 * pin.Width,

                }
            };

            ShapeCanvas.SetLocation(text, new Point(item.Location.Longitude, item.Location.Latitude));
            ShapeCanvas.SetAnchor(text, LocationAnchor.Center);
            layer.Shapes.Add(text);
        }

        /// <summary>
        /// The pin is read from the sender's DataContext. The clicked item becomes selected and
        /// toggled, every other item is untoggled, and the shared detail grid is shown.
        /// </summary>
        private void Marker_MouseDown(object sender, MouseButtonEventArgs e)
        {
            var shape = (FrameworkElement)sender;
            var pin = shape.DataContext as PtvCustomPin;
            SelectedItem = pin.MapItem;
            SelectedItem.ToggleButton = true;
            SelectedItem.UpdateImage();
            ClearPopUps(SelectedItem);
            DisplayVehiclePanel(SelectedItem);
        }

        /// <summary>
        /// Turns off the toggle of every item other than the one given and refreshes each image.
        /// </summary>
        private void ClearPopUps(MapItem currentItem)
        {
            foreach (var item in MapItems)
            {
                if (currentItem != item)
                {
                    item.ToggleButton = false;
                    item.UpdateImage();
                }
            }
        }

        /// <summary>
        /// Adds one geocoding candidate to the parent grid: the address text in row 0, and hidden
        /// latitude and longitude inputs in row 1 carrying the candidate's coordinates. The Address
        /// tag lets the PanelType search find the panel, and the two inputs are tagged Latitude and
        /// Longitude.
        /// </summary>
        private void AddAddressResultPanel(string addressStr, double lat, double lon, Grid parentGrid)
        {
            Grid addressResultGrid = new Grid
            {
                Tag = new PanelTag { Type = PanelType.Address },
                MinWidth = settingPanelMinWidth,
                Background = settingPanelBackground,
                Opacity = settingPanelOpacity,
                RowDefinitions = { new RowDefinition(), new RowDefinition() }
            };

            TextBlock addressLabel = new TextBlock();
            addressLabel.Name = "AddressLabel";
            addressLabel.Margin = new Thickness(5, 0, 0, 5);
            addressLabel.Text = addressStr;
            addressLabel.Foreground = settingPanelAddressTextColor;
            addressLabel.TextWrapping = TextWrapping.Wrap;
            Grid.SetRow(addressLabel, 0);

            RadMaskedNumericInput latMaskedNumeric = new RadMaskedNumericInput
            {
                Visibility = System.Windows.Visibility.Collapsed,
                Tag = new PanelTag { Type = PanelType.Latitude },
                Value = lat,
                Culture = CultureInfo.CurrentCulture,
                InputBehavior = InputBehavior.Insert,
                Mask = "#2.5",
                AutoFillNumberGroupSeparators = false,
                AllowSkipPlaceholders = true,
                AllowInvalidValues = false,
                IsLastPositionEditable = false,
                SelectionOnFocus = SelectionOnFocus.CaretToBeginning,
                TextMode = TextMode.PlainText,
                UpdateValueEvent = UpdateValueEvent.PropertyChanged,
                Margin = new Thickness(0, 0, 0, 5),
                MinWidth = 90,
            };

            latMaskedNumeric.ValueChanged += MaskedLatitude_ValueChanged;
            Grid.SetRow(latMaskedNumeric, 1);

            RadMaskedNumericInput lonMaskedNumeric = new RadMaskedNumericInput
            {
                Visibility = System.Windows.Visibility.Collapsed,
                Tag = new PanelTag { Type = PanelType.Longitude },
                Value = lon,
                Culture = CultureInfo.CurrentCulture,
                InputBehavior = InputBehavior.Insert,
                Mask = "#3.5",
                AutoFillNumberGroupSeparators = false,
                AllowSkipPlaceholders = true,
                AllowInvalidValues = false,
                IsLastPositionEditable = false,
                SelectionOnFocus = SelectionOnFocus.CaretToBeginning,
                TextMode = TextMode.PlainText,
                UpdateValueEvent = UpdateValueEvent.PropertyChanged,
                Margin = new Thickness(0, 0, 0, 10),
                MinWidth = 90,
            };

            lonMaskedNumeric.ValueChanged += MaskedLongitude_ValueChanged;
            Grid.SetRow(lonMaskedNumeric, 1);
            addressResultGrid.Children.Add(addressLabel);
            addressResultGrid.Children.Add(latMaskedNumeric);
            addressResultGrid.Children.Add(lonMaskedNumeric);
            parentGrid.Children.Add(addressResultGrid);
        }

        private void ClearMapItems()
        {
            transportLayer.Shapes.Clear();
        }

        /// <summary>
        /// Asks MapItemAction for the items matching the three source flags, the selected account
        /// and the vehicle details, with an empty zoom range. All shapes on the route layer, stops
        /// and coordinate markers included, are then replaced by one marker per item, and the
        /// selection and side panel are cleared.
        /// </summary>
        private async void OnFilterMapCommand()
        {
            var items = await MapItemAction.FilterMapCommand(
                                StyletronicChecked, TransAM, CashDeskChecked, SelectedStyletronicAccount, ZoomRange.Empty, vehicleDetailList);
            // The list is cleared and refilled in place, so the same instance is kept and no
            // MapItems change notification is raised.
            MapItems.Clear();
            MapItems.AddRange(items);
            
            routeLayer.Shapes.Clear();
            foreach (var item in MapItems)
            {
                AddMarker(routeLayer, item);
            }

            SelectedItem = null;
            Location.Children.Clear();
        }

        private void BtnReverseGeocode_Click(object sender, RoutedEventArgs e, MapItem device)
        {
            // Only starts the request; the address arrives through
            // ReverseProvider_ReverseGeocodingCompleted.
            reverseProvider.ReverseGeocodingAsync(device.Location, LocationWayTypeEnum.Road);
        }

        /// <summary>
        /// Colors the input white inside the accepted latitude range and pink otherwise; an empty
        /// input has a null value and turns pink.
        /// </summary>
        private void MaskedLatitude_ValueChanged(object sender, RadRoutedEventArgs e)
        {
            RadMaskedNumericInput latitude = sender as RadMaskedNumericInput;
            if (IsLatitudeValid(latitude.Value))
            {
                latitude.Background = new SolidColorBrush(Colors.White);
            }
            else
            {
                latitude.Background = new SolidColorBrush(Colors.LightPink);
            }
        }

        private void MaskedLongitude_ValueChanged(object sender, RadRoutedEventArgs e)
        {
            RadMaskedNumericInput longitude = sender as RadMaskedNumericInput;
            if (IsLongitudeValid(longitude.Value))
            {
                longitude.Background = new SolidColorBrush(Colors.White);
            }
            else
            {
                longitude.Background = new SolidColorBrush(Colors.LightPink);
            }
        }

        /// <summary>
        /// Places a pin and caption at the point for the panel named by currentGridPanelTag, first
        /// removing any pair already stored under that panel's key. The caption is 50% of the pin
        /// width at weight 800, and both shapes are recorded so the next call for the same panel
        /// replaces them.
        /// </summary>
        private void AddCoordinateMarker(Point clickedPoint)
        {
            if (coordinateMarkersDictionary.ContainsKey(GetPanelKey(currentGridPanelTag)))
            {
                RemoveCoordinateMarker(GetPanelKey(currentGridPanelTag));
            }

            ShapeStyle shapeStyle = RouteLayer.STOP_STYLE;
            Pin pin = new Pin { Color = shapeStyle.Color, Width = shapeStyle.Size, Height = shapeStyle.Size };
            ShapeCanvas.SetLocation(pin, clickedPoint);
            ShapeCanvas.SetAnchor(pin, LocationAnchor.RightBottom);
            routeLayer.Shapes.Add(pin);
            // The pin is stored under the panel key and its caption under the key plus "textBox";
            // RemoveCoordinateMarker expects both entries.
            coordinateMarkersDictionary.Add(GetPanelKey(currentGridPanelTag), pin);

            TextBlock text = new TextBlock()
            {
                Text = GetPanelName(currentGridPanelTag),
                Foreground = new SolidColorBrush(Colors.Black),
                Background = new SolidColorBrush() { Color = Colors.White, Opacity = 0.4 },
                FontSize = pin.Width * 0.5,
                FontWeight = FontWeight.FromOpenTypeWeight(800),
                Effect = new DropShadowEffect
                {
                    ShadowDepth = 0.125 * pin.Width,
                    Direction = 45,
                    Color = Colors.White,
                    Opacity = 0.5,
                    BlurRadius = 0.125 * pin.Width,

                }
            };

            ShapeCanvas.SetLocation(text, clickedPoint);
            ShapeCanvas.SetAnchor(text, LocationAnchor.Center);
            routeLayer.Shapes.Add(text);
            coordinateMarkersDictionary.Add(GetPanelKey(currentGridPanelTag) + "textBox", text);
        }

        private void CenterMapDefaultLocation()
        {
            // Centers on the configured coordinates at the configured zoom, longitude in X.
            WpfMap.SetMapLocation(
                new Point(ptvXServerCenterMapLng, ptvXServerCenterMapLat),
                ptvXServerCenterMapZoom);
        }

        /// <summary>
        /// Depth-first search for the first T whose Tag holds a PanelTag of the given type. As in
        /// the name-based overload, a T that does not match is not searched inside. Every T in the
        /// tree with a non-null Tag must carry a PanelTag, or the unboxing cast throws.
        /// </summary>
        private T FindChild<T>(DependencyObject parent, PanelType childPanelType)
        where T : DependencyObject
        {
            if (parent == null)
            {
                return null;
            }

            T foundChild = null;

            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                var childType = child as T;
                if (childType == null)
                {
                    foundChild = FindChild<T>(child, childPanelType);
                    if (foundChild != null)
                    {
                        break;
                    }
                }
                else
                {
                    var frameworkElement = child as FrameworkElement;
                    if (frameworkElement.Tag != null)
                    {
                        PanelType panelType = ((PanelTag)frameworkElement.Tag).Type;
                        if (frameworkElement != null && panelType == childPanelType)
                        {
                            foundChild = (T)child;
                            break;
                        }
                    }
                }
            }

            return foundChild;
        }

        private bool IsViaPointGrid(Grid grid)
        {
            // The grid's Tag must hold a PanelTag; any other Tag makes the unboxing cast throw.
            return ((PanelTag)grid.Tag).Type == PanelType.Via;
        }

        /// <summary>
        /// Open bounds: a value equal to a bound, or null, gives false, because lifted comparisons
        /// with null are false. For example 50.0 gives true and 85.0 gives false.
        /// </summary>
        private bool IsLatitudeValid(double? lat)
        {
            return (lat < 84.9 && lat > -64.9);
        }

        /// <summary>
        /// Open bounds as well: 179.95 and a null value give false, 13.4 gives true.
        /// </summary>
        private bool IsLongitudeValid(double? lon)
        {
            return (lon < 179.9 && lon > -179.9);
        }

        private bool IsWayPointGrid(Grid grid)
        {
            PanelType panelType = ((PanelTag)grid.Tag).Type;
            // From, To and Via panels are waypoints; Address, Latitude and Longitude panels are
            // not.
            return (panelType == PanelType.From || panelType == PanelType.To || panelType == PanelType.Via);
        }

        /// <summary>
        /// Both keys must exist or the indexer throws KeyNotFoundException. AddCoordinateMarker
        /// checks only the pin key and relies on the pin and caption always being added together.
        /// </summary>
        private void RemoveCoordinateMarker(string gridName)
        {
            routeLayer.Shapes.Remove(coordinateMarkersDictionary[gridName]);
            routeLayer.Shapes.Remove(coordinateMarkersDictionary[gridName + "textBox"]);
            coordinateMarkersDictionary.Remove(gridName);
            coordinateMarkersDictionary.Remove(gridName + "textBox");
        }

        /// <summary>
        /// With several matches, each one becomes a result panel in the grid holding the address
        /// field, and no coordinates or marker are set. With exactly one match, the address,
        /// latitude (point.y) and longitude (point.x) are filled and a marker is placed for the
        /// panel. With none, the field shows the localized message that the address cannot be
        /// resolved.
        /// </summary>
        private void ProcessGeocodeResult(findAddressByTextResponse response,
            RadWatermarkTextBox resultField,
            RadMaskedNumericInput latField,
            RadMaskedNumericInput lonField,
            PanelTag gridPanelTag)
        {
            if (response.result.wrappedResultList.Count() > 1)
            {
                foreach (var main in response.result.wrappedResultList)
                {
                    AddAddressResultPanel(GetStringByResultAddress(main),
                        main.coordinates.point.y,
                        main.coordinates.point.x,
                        (Grid)resultField.Parent);
                }
            }
            else if (response.result.wrappedResultList.Count() == 1)
            {
                resultField.Text = GetStringByResultAddress(response.result.wrappedResultList[0]);
                latField.Value = response.result.wrappedResultList[0].coordinates.point.y;
                lonField.Value = response.result.wrappedResultList[0].coordinates.point.x;
                // Must be set before AddCoordinateMarker, which reads it for the marker key and
                // caption.
                currentGridPanelTag = gridPanelTag;
                AddCoordinateMarker(new Point
                {
                    X = response.result.wrappedResultList[0].coordinates.point.x,
                    Y = response.result.wrappedResultList[0].coordinates.point.y
                });
            }
            else
            {
                resultField.Text = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CannotResolveAddress", (IValueConverter)null, null);
            }
        }

        /// <summary>
        /// Asks xLocate for geodecimal coordinates with the default profile, so point.x and point.y
        /// read directly as longitude and latitude in degrees.
        /// </summary>
        private CallerContext GetLatLonContext()
        {
            CallerContext context = new CallerContext();
            context.wrappedProperties = new CallerContextProperty[]{
                new CallerContextProperty { key = "CoordFormat", value = "OG_GEODECIMAL" },
                new CallerContextProperty { key = "Profile", value = "default" }
            };

            return context;
        }

        /// <summary>
        /// Creates the client once and sets the "xtok" user name credentials; later calls keep the
        /// existing client.
        /// </summary>
        private void InitializeXLocateClient()
        {
            if (xlocate == null)
            {
                xlocate = new XLocateWSClient();
                xlocate.ClientCredentials.UserName.UserName = "xtok";
                xlocate.ClientCredentials.UserName.Password = "<XLOCATE_TOKEN>";
            }
        }

        /// <summary>
        /// Joins the address parts in the order country, state, post code, city, city2, street,
        /// house number, adding each part that is not the empty string after ", ". Country "DE",
        /// city "Berlin" and the rest empty give "DE, Berlin"; an empty country with state "BY"
        /// gives ", BY".
        /// </summary>
        private string GetStringByResultAddress(ResultAddress address)
        {
            StringBuilder addressStringBuilder = new StringBuilder();
            addressStringBuilder.Append(address.country != string.Empty ? address.country : string.Empty);

            addressStringBuilder.Append(address.state != string.Empty ? ", " + address.state : string.Empty);

            addressStringBuilder.Append(address.postCode != string.Empty ? ", " + address.postCode : string.Empty);

            addressStringBuilder.Append(address.city != string.Empty ? ", " + address.city : string.Empty);

            addressStringBuilder.Append(address.city2 != string.Empty ? ", " + address.city2 : string.Empty);

            addressStringBuilder.Append(address.street != string.Empty ? ", " + address.street : string.Empty);

            addressStringBuilder.Append(address.houseNumber != string.Empty ? ", " + address.houseNumber : string.Empty);

            return addressStringBuilder.ToString();
        }

        /// <summary>
        /// Type name, underscore, index, with a missing index read as 0: a From panel without index
        /// gives "From_0", the second via point "Via_2".
        /// </summary>
        private string GetPanelKey(PanelTag panelTag)
        {
            return panelTag.Type + "_" + panelTag.Index.GetValueOrDefault();
        }

        /// <summary>
        /// Caption for a coordinate marker: localized From or To, or Via followed by the index;
        /// other panel types get no caption.
        /// </summary>
        private string GetPanelName(PanelTag panelTag)
        {
            switch (panelTag.Type)
            {
                case PanelType.From:
                    return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:From", (IValueConverter)null, null);
                case PanelType.To:
                    return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:To", (IValueConverter)null, null);
                case PanelType.Via:
                    return LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Via", (IValueConverter)null, null) + " " + panelTag.Index;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Fills the search hint, snapshots the vehicle details, prepares the reverse geocoder and
        /// only then sets settingsLoaded, so the flag is set only after the other steps succeed.
        /// </summary>
        private void LoadSettings()
        {
            // Global search
            SetSearchLabel();

            using (WellaVoDbContext context =
                         new WellaVoDbContext())
            {
                context.VehicleDetail.Load();
                // Copied into a new list before the context is disposed, so the snapshot does not
                // depend on the context.
                vehicleDetailList = new List<VehicleDetail>(context.VehicleDetail.Local);
            }

            reverseProvider.Initialize();
            settingsLoaded = true;
        }

        private void CalculateRoute()
        {
            // IsBusy acts as a re-entry guard. The route layer clears it when xRoute answers;
            // it is cleared here on an exception, or when a stop is missing and no route is asked.
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;
            try
            {
                Location.Children.Clear();
                routeLayer.Reset();
                // The marker dictionary is emptied here, so the next AddCoordinateMarker starts
                // without keys from earlier panels.
                coordinateMarkersDictionary.Clear();
                routePoints = new List<Point>();
                AddStopsOnMap();
                if (PickupLocation == null || DestinationLocation == null)
                {
                    IsBusy = false;
                }
            }
            catch (Exception ex)
            {
                IsBusy = false;
                MessageService.ShowErrorBox(ex);
            }
        }

        /// <summary>
        /// Hands the stops to the route layer through First and Last. Each side is set only when
        /// its location exists, so with one location missing only one stop is placed.
        /// </summary>
        private void AddStopsOnMap()
        {
            if (PickupLocation != null)
            {
                Stop fromStop = new Stop(routeLayer,
                    new Point(PickupLocation.Value.Longitude, PickupLocation.Value.Latitude), RouteLayer.STOP_STYLE);
                routeLayer.First = fromStop;
            }

            if (DestinationLocation != null)
            {
                Stop toStop = new Stop(routeLayer,
                    new Point(DestinationLocation.Value.Longitude, DestinationLocation.Value.Latitude), RouteLayer.STOP_STYLE);
                routeLayer.Last = toStop;
            }
        }

        /// <summary>
        /// Geocodes the text of one address field and then recalculates the route, whatever number
        /// of matches came back. Empty text does nothing. The xLocate call returns a task that is
        /// awaited only after the null check, and any exception, thrown by the call or while
        /// awaiting, replaces the field text with its message.
        /// </summary>
        private async void GeocodeSingleFieldAsync(RadWatermarkTextBox resultField,
            RadMaskedNumericInput latField,
            RadMaskedNumericInput lonField,
            PanelTag gridPanelTag)
        {
            string addressText = resultField.Text;
            if (!string.IsNullOrEmpty(addressText))
            {
                try
                {
                    InitializeXLocateClient();
                    var result = xlocate.findAddressByTextAsync(addressText,
                        null,
                        null,
                        null,
                        null,
                        GetLatLonContext());

                    if (result != null)
                    {
                        ProcessGeocodeResult(await result, resultField, latField, lonField, gridPanelTag);
                        CalculateRoute();
                    }
                    else
                    {
                        resultField.Text = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CannotResolveAddress", (IValueConverter)null, null);
                    }
                }
                catch (Exception e)
                {
                    resultField.Text = e.Message;
                }
            }
        }

        /// <summary>
        /// Makes the three view filters mutually exclusive: the other two flags are cleared for the
        /// chosen filter, whose own flag is left as set. The vehicle selection is then dropped and
        /// routes are reloaded.
        /// </summary>
        private void OnViewFilterChangeExecute(string which)
        {
            switch (which)
            {
                case Filter.All:
                    OpenChecked = UninvoiceChecked = false;
                    break;
                case Filter.Open:
                    UninvoiceChecked = AllChecked = false;
                    break;
                case Filter.Uninvoiced:
                    AllChecked = OpenChecked = false;
                    break;
            }

            SelectedItem = null;
            LoadViewModel();
        }

        /// <summary>
        /// Formats the result as "Address: &lt;formatted address&gt;" and "Longitude: 13.4,
        /// Latitude: 52.5", longitude first, and hands both to DisplayAddressPannel. A missing
        /// result or address leaves the panel unchanged.
        /// </summary>
        private void ReverseProvider_ReverseGeocodingCompleted(object sender, ReverseGeocodingEventArgs e)
        {
            var result = reverseProvider.GetData(null);
            if (result == null || result.Address == null)
            {
                return;
            }

            var addr = result.Address;
            string str = string.Format("{0}: {1}", LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Address", (IValueConverter)null, null), addr.FormattedAddress);
            string loc = string.Format("{0}: {1}, {2}: {3}", LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Longitude", (IValueConverter)null, null), addr.Longitude, LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Latitude", (IValueConverter)null, null), addr.Latitude);
            DisplayAddressPannel(str, loc);
        }

        /// <summary>
        /// Adds one clickable entry for the vehicle to the Location panel. The label shows the
        /// caption and carries the MapItem in its Tag, which DynamicGrid_MouseDown reads back from
        /// the grid's first child.
        /// </summary>
        private void DisplayInfoPannel(MapItem vehicle)
        {
            Grid infoGrid = new Grid
            {
                Width = settingPanelWidth,
                HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Top,
                Margin = settingPanelMargin,
            };

            infoGrid.RowDefinitions.Add(new RowDefinition());
            infoGrid.RowDefinitions.Add(new RowDefinition());

            Label contentsLabel = new Label()
            {
                Content = vehicle.Caption,
                Style = LinkLabelStyle,
            };
            Grid.SetRow(contentsLabel, 0);
            infoGrid.Children.Add(contentsLabel);

            Grid.SetRow(infoGrid, 1);
            contentsLabel.Tag = vehicle;
            infoGrid.MouseDown += DynamicGrid_MouseDown;
            Location.Children.Add(infoGrid);
        }

        /// <summary>
        /// Selects the item stored on the clicked entry and centers the map on it at zoom 15. It
        /// then selects the first item in MapItems whose caption contains the entry's caption text.
        /// </summary>
        private void DynamicGrid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Grid infoGrid = (Grid)sender;
            string selectedPlate = ((Label)infoGrid.Children[0]).Content.ToString();
            SelectedItem = (MapItem)(((Label)infoGrid.Children[0]).Tag);
            WpfMap.SetMapLocation(new Point(SelectedItem.Location.Longitude, SelectedItem.Location.Latitude), 15);
            SelectedItem = MapItems.FirstOrDefault(d => d.Caption.Contains(selectedPlate));
        }

        /// <summary>
        /// Clearing SelectedRoute runs DrawRoute through the setter, which places no stops without
        /// a route; the layer is then emptied and the vehicle markers rebuilt.
        /// </summary>
        private void OnClearSelectionCommand()
        {
            SelectedRoute = null;
            routeLayer.Shapes.Clear();
            GetMapItems();
        }

        /// <summary>
        /// Replaces the history layer with one symbol set per recorded position, drawn in list
        /// order.
        /// </summary>
        private void DrawTrackPositions(List<HistoryItem> positions)
        {
            historyRouteLayer.Shapes.Clear();
            foreach (var item in positions)
            {
                DrawTrackPosition(item.Latitude, item.Longitude, item.Speed, item.Heading, item.EntryTime, historyRouteLayer);
            }
        }

        /// <summary>
        /// Degrees to radians: 90 gives π/2 and 180 gives π.
        /// </summary>
        private double ConvertToRadians(double angle)
        {
            return (Math.PI / 180) * angle;
        }

        /// <summary>
        /// Draws one recorded position. A moving vehicle (speed above 0) gets a red heading arrow
        /// and a red ball, a standing one a red triangle; either shows the entry time, or "--|--",
        /// as tooltip. The arrow is sized from the current zoom: scale is 0.0003 × zoom, so at zoom
        /// 10 the tip lies 0.015 degrees ahead and the back corners 0.006 degrees away.
        /// </summary>
        private void DrawTrackPosition(double latitude, double longitude, double speed, double heading, DateTime? entryTime, ShapeLayer layer)
        {
            double zoom = WpfMap.Zoom;
            double scale = 0.0003 * zoom;
            // Turns a compass heading (0 north, clockwise) into a math angle (0 east,
            // counterclockwise): heading 90, east, gives 0, so the tip offset is (5 × scale, 0)
            // along longitude.
            double trueHeading = 90 - heading;
            double x = longitude;
            double y = latitude;
            double fronLng = 5 * scale * Math.Cos(ConvertToRadians(trueHeading));
            double fronLat = 5 * scale * Math.Sin(ConvertToRadians(trueHeading));
            // The back corners sit 135 degrees to either side of the tip direction; the polygon
            // runs from the position to one corner, the tip, the other corner and back.
            double topLng = 2 * scale * Math.Cos(ConvertToRadians(trueHeading - 135));
            double topLat = 2 * scale * Math.Sin(ConvertToRadians(trueHeading - 135));
            double botLng = 2 * scale * Math.Cos(ConvertToRadians(trueHeading + 135));
            double botLat = 2 * scale * Math.Sin(ConvertToRadians(trueHeading + 135));

            Polygon polygon = new Polygon()
            {
                Points = new PointCollection(new List<Point>
            {
                new Point(x, y),
                new Point((x + topLng), (y + topLat)),
                new Point((x + fronLng), (y + fronLat)),
                new Point((x + botLng), (y + botLat)),
                new Point(x, y),
            }),
                Fill = new SolidColorBrush(Colors.Red),
                Opacity = 0.5
            };

            Polygon movePolygon;

            movePolygon = polygon;

            if (speed > 0)
            {
                ShapeCanvas.SetLocation(movePolygon, new Point(longitude, latitude));
                layer.Shapes.Add(movePolygon);
            }

            if (speed > 0)
            {
                Ball ball = new Ball() { Width = 10, Height = 10 };
                ball.Color = Colors.Red;
                ball.ToolTip =
                   "\n" + (entryTime != null ? entryTime.Value.ToString() : "--|--") + "\n";

                ShapeCanvas.SetLocation(ball, new Point(longitude, latitude));
                ShapeCanvas.SetAnchor(ball, LocationAnchor.Center);
                layer.Shapes.Add(ball);
            }
            else
            {
                TriangleUp targetWithHorzLine = new TriangleUp { Width = 15, Height = 15, Opacity = 1 };
                targetWithHorzLine.Color = Colors.Red;
                targetWithHorzLine.ToolTip =
                    "\n" + (entryTime != null ? entryTime.Value.ToString() : "--|--") + "\n";

                ShapeCanvas.SetLocation(targetWithHorzLine, new Point(longitude, latitude));
                layer.Shapes.Add(targetWithHorzLine);
            }

            // Every position recenters the map at zoom 7, so after a track is drawn the view shows
            // the last position in the list.
            WpfMap.SetMapLocation(new Point(longitude, latitude), 7);
        }

        /// <summary>
        /// Runs from the SelectedRoute setter. The route layer is reset and the vehicle items
        /// cleared; with either location missing only the known stops are placed, otherwise the
        /// route is calculated.
        /// </summary>
        private void DrawRoute()
        {
            routeLayer.Reset();
            MapItems.Clear();

            if (!PickupLocation.HasValue || !DestinationLocation.HasValue)
            {
                AddStopsOnMap();
                return;
            }

            CalculateRoute();
        }
        
        private void OnAddCommand()
        {
            // Opens the route form for a new route; OpenForm passes id 0 when no route is
            // selected.
            OpenForm(DataAction.Add);
        }

        private void OnDeleteCommand()
        {
            // The delete form is modal; after it closes the route layer is emptied, routes
            // reloaded and vehicle markers rebuilt. It needs SelectedRoute, which the Delete
            // command's CanExecute requires.
            new FormController<Route, RouteForm>(SelectedRoute.Id, DataAction.Delete).ShowDialog();
            routeLayer.Shapes.Clear();
            LoadViewModel();
            GetMapItems();
        }

        private void OnEditCommand()
        {
            OpenForm(DataAction.Edit);
        }

        /// <summary>
        /// Opens the route form modally for the selected route, or id 0 without one, then clears
        /// the route layer, reloads routes and rebuilds the vehicle markers.
        /// </summary>
        private void OpenForm(DataAction action)
        {
            new FormController<Route, RouteForm>(SelectedRoute == null ? 0 : SelectedRoute.Id, action).ShowDialog();
            routeLayer.Shapes.Clear();
            LoadViewModel();
            GetMapItems();
        }

        private void OnGetCurrentAddressCommand(MapItem device)
        {
            // Same request as BtnReverseGeocode_Click; the address arrives through the completion
            // handler.
            reverseProvider.ReverseGeocodingAsync(device.Location, LocationWayTypeEnum.Road);
        }

        /// <summary>
        /// Shows a device's track for the chosen window: the route layer is cleared down to this
        /// device's marker, the positions are drawn on the history layer, and MapItems is narrowed
        /// to the selected item's plate and provider. Nothing is drawn without both dates or when
        /// the provider returns null. The zoom is set to 7 first because DrawTrackPosition sizes
        /// its arrows from the current zoom.
        /// </summary>
        private void OnGetHistoryCommandCommand(MapItem device)
        {
            historyRouteLayer.Shapes.Clear();
            WpfMap.Zoom = 7;

            if (HistoryFromDate.HasValue)
            {
                if (HistoryToDate.HasValue)
                {
                    var result = historyProvider.GetHistory(HistoryFromDate.Value, HistoryToDate.Value, device.PlateNo, device.GatewayId, device.Provider);

                    if (result != null)
                    {
                        routeLayer.Shapes.RemoveAll();
                        AddMarker(routeLayer, device);
                        DrawTrackPositions(result);
                        // Reads SelectedItem, so an item must be selected; items are matched on
                        // plate number id and provider, and WpfMap_MouseUp later rebuilds the full
                        // list.
                        MapItems = MapItems.Where(x => x.PlateNumberId == SelectedItem.PlateNumberId && x.Provider == SelectedItem.Provider).ToList();
                    }
                }
            }
        }

        private void OnClearHistoryCommand()
        {
            // Removes only the track shapes; MapItems stays narrowed until the next refilter.
            historyRouteLayer.Shapes.Clear();
        }

        /// <summary>
        /// Reads the first price list entries named exactly "Day Fare" and "Night Fare"; each field
        /// is null when no such entry exists.
        /// </summary>
        private void GetDayAndNightFare()
        {
            using (WellaVoDbContext context =
                    new WellaVoDbContext())
            {
                dayFare = context.ItemPriceListDetail.FirstOrDefault(x => String.Compare(x.TypeName, "Day Fare") == 0);
                nightFare = context.ItemPriceListDetail.FirstOrDefault(x => String.Compare(x.TypeName, "Night Fare") == 0);
            }
        }
    }
}

/// <summary>
/// Role of a panel or input stored in its Tag: From, To and Via are route waypoints, Address marks
/// a geocoding result panel, and Latitude and Longitude mark the coordinate inputs.
/// </summary>
public enum PanelType
{
    From,
    To,
    Via,
    Address,
    Latitude,
    Longitude
}

/// <summary>
/// Stored in FrameworkElement.Tag to tell panels apart; Index distinguishes via points and is read
/// as 0 when null in GetPanelKey.
/// </summary>
struct PanelTag
{
    public PanelType Type;
    public int? Index;
}
