/*
 * Runs a map pane that shows fleet assets and routes. Routes for the grid are loaded from the
 * database. Map assets are filtered by the checked telematics providers in a pass queued on the
 * application dispatcher. A selected route is drawn by asking a MapAction service for a path, and
 * the returned path is split into polylines. An asset's history trail is thinned by zoom level.
 * The SelectedRoute and SelectedItem setters clear each other, move the grid reload subscription
 * on and off, and refresh the quick-view panel through MapQuickViewHelper. The quick-view layout
 * is read and written through PropertyStore, and at most five quick-view items stay visible.
 * RadMap, RouteLayer and InformationLayer are assigned from outside and must be set before any
 * handler that touches them runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using WellaVo.Data;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using WellaVo.Infrastructure;
using WellaVo.Infrastructure.Actions;
using WellaVo.Infrastructure.MessageService;
using WellaVo.Infrastructure.Persistence;
using Microsoft.Practices.Prism.Commands;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Map;
using WPFLocalizeExtension.Extensions;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using Category = WellaVo.Data.Models.Category;

namespace WellaVo.Fleet
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MapPaneViewModel : PaneViewModelBase, IMapPaneViewModel
    {
        #region Constant Fields

        /// <summary>
        /// A route path with more points than this is split into several polylines in
        /// ShowRouteMethod. A path with exactly 3000 points is still drawn as one line.
        /// </summary>
        private const int RoutePoints = 3000;
        /// <summary>
        /// A polyline chunk in ShowRouteMethod is closed once it holds more than this many points,
        /// which is 1000. It then takes one extra point so that neighbouring chunks share an
        /// endpoint.
        /// </summary>
        private const int SmallLinePointsCount = 999;
        /// <summary>
        /// Upper bound on visible quick-view items. CanExecuteSelectServiceCommand stops adding
        /// services at this count, and ChangeVisibilityByProvider hides anything beyond it.
        /// </summary>
        private const int QuickViewItemsMaxCount = 5;

        /// <summary>
        /// Width of the main panel in view mode. Entering edit mode adds EditModeWidthDefaultValue
        /// to the current width, so a panel at 400 grows to 478. Leaving edit mode sets it back to
        /// 400.
        /// </summary>
        private const double MainPanelWidthDefaultValue = 400;
        private const double EditModeWidthDefaultValue = 78;
        /// <summary>
        /// Zoom level the map jumps to when a search selects an asset in SelectMapItemEventHandler.
        /// </summary>
        private const int SelectMapItemOnSearchZoomLevel = 17;

        /// <summary>
        /// RadMap_MapMouseClick treats any point name that contains this text as the pickup. Every
        /// other name, for example one containing "To" or "Via_", becomes a destination.
        /// </summary>
        private const string FromPointName = "From";
        private const string ToPointName = "To";
        private const string ViaPointName = "Via_";

        private const string MessageConstant = "WellaVo.Resources:Strings:{0}";
        /// <summary>
        /// Number series entity checked by CheckForMandatoryData. It is also formatted into both
        /// notification messages.
        /// </summary>
        private const string NrSeriesEntityName = "RouteNo";

        #endregion

        #region Private Fields

        /// <summary>
        /// Set only by LoadSettings. While it is false, GetMapItems first clears the history, route
        /// layer and waypoints.
        /// </summary>
        private bool settingsLoaded; //First time loading the application
        private bool textToggle;

        /// <summary>
        /// Backing fields for the overridden StyletronicChecked, TransAM and CashDeskChecked
        /// properties. GetFlags ORs these, together with IdemChecked, into the provider mask used
        /// to filter map assets.
        /// </summary>
        private bool styletronicChecked;
        private bool internalTelematic;
        private bool cashDesk;

        /// <summary>
        /// Current asset. The SelectedItem setter keeps it in step and uses it to decide whether to
        /// switch back to view mode.
        /// </summary>
        private MapAssetItem selectedItem;
        /// <summary>
        /// Follows every value assigned to SelectedItem, null included, but is updated only after
        /// ChangeVisibilityByProvider has run. During that call it therefore still holds the
        /// previous asset, and overflow quick-view items are parked under that asset's provider.
        /// </summary>
        private MapAssetItem previousSelectedItem;
        private Route selectedRoute;
        /// <summary>
        /// Filled by LoadSettings from the VehicleDetail table. ResetViewModel clears it, so
        /// LoadSettings must have run before a reset.
        /// </summary>
        private List<VehicleDetail> vehicleDetailList;

        /// <summary>
        /// Resolved in the constructor from the vehicle-type category items by No: 3 for car, 2 for
        /// trailer and 1 for truck. A missing number leaves the field null.
        /// </summary>
        private Category carCategory;
        private Category trailerCategory;
        private Category truckCategory;
        /// <summary>
        /// Created by InitMapProviders. It serves FindRoute and ReverseGeocodeAddress and reports
        /// completed work through MapActionFinish. It stays null until InitMapProviders runs, and
        /// DrawRoute and RadMap_MapMouseClick call it without a null check.
        /// </summary>
        private MapAction mapService;
        /// <summary>
        /// Setup row named "Map.Services.Provider", fetched only the first time LoadGridData finds
        /// this field null.
        /// </summary>
        private Setup mapProvider;

        private bool isMainContentVisible;
        private bool isInEditMode;
        private bool isSelectServiceMode;
        /// <summary>
        /// Set by OnSelectServiceForProviderCommand. It tells SelectServiceEventHandler to add the
        /// chosen service to a provider panel instead of the quick view. The handler resets it
        /// after one use.
        /// </summary>
        private bool isSelectServiceForProvider;
        /// <summary>
        /// Guards the one-time block in LoadViewModel. LoadQuickView sets it and ResetViewModel
        /// clears it.
        /// </summary>
        private bool isLoadQuickViewInitialized;
        private decimal sellPrice;
        private bool isBusy;

        private DelegateCommand<string> reverseGeocodingCommand;
        private DelegateCommand<RadAutoCompleteBox> locationSelectionChangedCommand;
        private DelegateCommand<RadAutoCompleteBox> searchTextChangedCommand;
        private Exception lastException;
        private EventHandler eventHandler;
        private EventHandler mapEventHandler;

        /// <summary>
        /// Swapped by IsInEditMode between the Asset and AssetSettings resource strings.
        /// </summary>
        private string assetTitle = "WellaVo.Resources:Strings:Asset".GetLocalizedValue<string>();
        private string historyButtonTooltip;
        private DelegateCommand clearSelectionCommand;
        private string currencyCode;

        private bool locationSelected;
        private RadMap radMap;
        private StackPanel mainPanel;
        private VisualizationLayer routeLayer;
        private VisualizationLayer historyLayer;
        private VisualizationLayer informationLayer;
        private ObservableCollection<MapAssetItem> mapItems = new ObservableCollection<MapAssetItem>();
        private ObservableCollection<string> searchMapAssetItems = new ObservableCollection<string>();
        private ObservableCollection<Route> routes;
        private bool isRouteSeleted;

        private Currency currency;
        private DelegateCommand expandSearchCommand;
        private DelegateCommand editModeCommand;
        private DelegateCommand<MapAssetItem> mapItemClickCommand;
        private DelegateCommand<MapAssetItem> getHistoryCommand;
        private DelegateCommand mapZoomingFinishedCommand;

        private HistoryProvider historyProvider = new HistoryProvider();
        private string btnHistoryText;
        /// <summary>
        /// BtnHistoryText always holds either this label or clearHistoryLabel. Several methods
        /// compare the button text with these labels, ignoring case, to tell whether a history
        /// trail is currently shown.
        /// </summary>
        private readonly string historyLabel = "WellaVo.Resources:Strings:History".GetLocalizedValue<string>();
        private readonly string clearHistoryLabel = "WellaVo.Resources:Strings:ClearHistory".GetLocalizedValue<string>();

        private DelegateCommand selectServiceCommand;
        private DelegateCommand<string> selectServiceForProviderCommand;
        private ObservableCollection<WayPointItem> wayPoints = new ObservableCollection<WayPointItem>();
        /// <summary>
        /// Bound panel width. OnEditModeCommand and SwitchToViewMode change it around
        /// MainPanelWidthDefaultValue.
        /// </summary>
        private double mainPanelWidth;
        private MapQuickView quickViewMapItems;
        private ObservableCollection<ServiceProviderItem> servicesList;
        private Thickness settingPanelMargin = new Thickness(0);
        private SolidColorBrush settingPanelTextColor = new SolidColorBrush(Colors.White);
        private FontWeight settingPanelTextTitleFontWeight = FontWeights.Bold;
        private FontWeight settingPanelTextNormalFontWeight = FontWeights.Normal;
        private bool canSelectService;
        /// <summary>
        /// Raw Setup value for how many days of history to fetch. It may be null or non-numeric,
        /// and OnGetHistoryCommandCommand falls back to 5 when it cannot be parsed.
        /// </summary>
        private string fullDataKeepDays;
        /// <summary>
        /// LoadViewModel runs LoadMapData only while this is false, and LoadMapData sets it to
        /// true. Later LoadViewModel calls therefore skip map data. ResetViewModel also sets it to
        /// true.
        /// </summary>
        private bool firstTime;
        private string numberSeriesHasExpiredNotificationMessage = "WellaVo.Resources:Strings:NumberSeriesHasExpiredNotificationMessage".GetLocalizedValue<string>();
        private string noOpenNumberSeries = "WellaVo.Resources:Strings:NoOpenNumberSeries".GetLocalizedValue<string>();
        /// <summary>
        /// Quick-view items hidden because the visible count went over five. They are grouped by
        /// the provider of the asset selected before the change. ChangeVisibilityByProvider
        /// restores them when an asset whose provider has an entry is selected, and it removes
        /// entries once their lists are empty.
        /// </summary>
        private Dictionary<TelematicsProvider, List<QuickViewItem>> hiddenProviderServicesQuickView = new Dictionary<TelematicsProvider, List<QuickViewItem>>();
        /// <summary>
        /// Switched into and out of history mode together with the device in
        /// OnGetHistoryCommandCommand.
        /// </summary>
        private CustomClusterGenerator customClusterGenerator = new CustomClusterGenerator();

        private ObservableCollection<HistoryItem> historyItems;
        private ObservableCollection<PolylineData> historyLines;

        #endregion

        /// <summary>
        /// Default constructor for the view data model.
        /// </summary>
        [ImportingConstructor]
        public MapPaneViewModel()
        {
            // LoadQuickView sets IsLoadQuickViewInitialized. The LoadViewModel call further down
            // therefore skips its one-time block, so LoadSettings, ClearRoutePanels and
            // InitMapProviders do not run during construction.
            LoadQuickView();
            // These three subscriptions and the one to MapPanelControl below are on static events
            // of the control types. Any control instance that raises them reaches this shared view
            // model.
            ChooseServiceControl.SelectServiceEventHandler += SelectServiceEventHandler;
            QuickViewControl.CanSelectServiceEventHandler += CanSelectServiceEventHandler;
            ServiceProviderItemControl.RemoveServiceEventHandler += RemoveServiceEventHandler;

            // All four provider filters start checked, so the first GetFlags call includes every
            // provider.
            IdemChecked = TransAM = StyletronicChecked = CashDeskChecked = true;
            // The vehicle-type category list is searched by its No value. FirstOrDefault leaves a
            // field null instead of throwing when a number is absent.
            var categoryTypes = CategoryEnums.GetCategoryTypeItems(CategoryTypeEnum.VehicleType);
            MapPanelControl.SelectMapItemEventHandler += SelectMapItemEventHandler;
            this.carCategory = categoryTypes.FirstOrDefault(x => x.No == 3);
            this.trailerCategory = categoryTypes.FirstOrDefault(x => x.No == 2);
            this.truckCategory = categoryTypes.FirstOrDefault(x => x.No == 1);

            RefreshCommand = new DelegateCommand(RefreshCommandExecute);
            FilterInternalTelematicsCommand = new DelegateCommand(OnFilterMapCommand);
            ClearRoute = new DelegateCommand(OnClearRoute);
            // The can-execute checks read ShowRoute and SelectedRoute. The setters of both
            // properties raise CanExecuteChanged so that bound buttons re-evaluate.
            AddCommand = new DelegateCommand(OnAddCommand, () => { return this.ShowRoute; });
            EditCommand = new DelegateCommand(OnEditCommand, () => { return this.SelectedRoute != null && this.ShowRoute; });
            DeleteCommand = new DelegateCommand(OnDeleteCommand, () => { return this.SelectedRoute != null && this.ShowRoute; });
            ReverseGeocodingCommand = new DelegateCommand<string>(OnReverseGeocodingExecute);
            this.TextToggle = true;
            // Clearing the selection is allowed only while a route is selected. The SelectedRoute
            // setter raises CanExecuteChanged for this command.
            this.ClearSelectionCommand = new DelegateCommand(this.OnClearSelectionCommand, () => this.SelectedRoute != null);

            ViewFilterChangeCommand = new DelegateCommand<string>(OnViewFilterChangeExecute);

            // Both delegates are kept in properties so that the SelectedRoute setter adds and
            // removes the same delegate instance on the reload event. A removal only matches the
            // instance that was added.
            EventHandler = new EventHandler(ReloadGridHandler);
            this.MapEventHandler = new EventHandler(this.ReloadMapHandler);

            // Runs before the history, search, click and edit-mode commands below are created. At
            // this point it loads the grid routes and runs LoadMapData once, because FirstTime is
            // still false.
            this.LoadViewModel();
            this.OpenChecked = true;
            this.GetHistoryCommand = new DelegateCommand<MapAssetItem>(this.OnGetHistoryCommandCommand);
            this.ExpandSearchCommand = new DelegateCommand(this.OnExpandSearchCommand);
            this.MapItemClickCommand = new DelegateCommand<MapAssetItem>(this.OnMapItemClickCommand);

            // Edit mode is available only while an asset is selected. The SelectedItem setter
            // calls RaiseCanExecuteChanged on this command, so it must exist before SelectedItem
            // is first assigned.
            this.EditModeCommand = new DelegateCommand(this.OnEditModeCommand, () => { return this.SelectedItem != null; });

            // Enabled while fewer than five quick-view items are visible. Handlers that change the
            // quick view refresh it through RaiseCanExecuteChanged.
            this.SelectServiceCommand = new DelegateCommand(this.OnSelectServiceCommand, () => CanExecuteSelectServiceCommand);
            this.SelectServiceForProviderCommand = new DelegateCommand<string>(this.OnSelectServiceForProviderCommand);

            this.MainPanelWidth = MainPanelWidthDefaultValue;

            // The button starts with the History label, which means no trail is shown and
            // CanClearSelection is true.
            this.BtnHistoryText = this.historyLabel;
            // Must not be null, because HasAvailableServicesToSelect calls Any on it.
            this.ServicesList = new ObservableCollection<ServiceProviderItem>();
            this.MapZoomingFinishedCommand = new DelegateCommand(this.OnMapZoomingFinishedCommand);
        }

        #region Public Properties
        /// <summary>
        /// True once LoadQuickView has run. LoadViewModel uses it to skip reloading the quick view,
        /// settings and map service, and ResetViewModel sets it to false to force that reload.
        /// </summary>
        public bool IsLoadQuickViewInitialized
        {
            get
            {
                return this.isLoadQuickViewInitialized;
            }
            set
            {
                if (this.isLoadQuickViewInitialized == value)
                {
                    return;
                }

                this.isLoadQuickViewInitialized = value;
                OnPropertyChanged("IsLoadQuickViewInitialized");
            }
        }

        public decimal SellPrice
        {
            get
            {
                return this.sellPrice;
            }
            set
            {
                if (this.sellPrice == value)
                {
                    return;
                }

                this.sellPrice = value;
                OnPropertyChanged("SellPrice");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is busy.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is busy; otherwise, <c>false</c>.
        /// </value>
        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }
            set
            {
                if (this.isBusy == value)
                {
                    return;
                }

                this.isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// Gets or sets the reverse geocoding command.
        /// </summary>
        /// <value>
        /// The reverse geocoding command.
        /// </value>
        public DelegateCommand<string> ReverseGeocodingCommand
        {
            get
            {
                return this.reverseGeocodingCommand;
            }
            set
            {
                if (Equals(this.reverseGeocodingCommand, value))
                {
                    return;
                }

                this.reverseGeocodingCommand = value;
                OnPropertyChanged("ReverseGeocodingCommand");
            }
        }

        /// <summary>
        /// Gets or sets the location selection changed command.
        /// </summary>
        /// <value>
        /// The location selection changed command.
        /// </value>
        public DelegateCommand<RadAutoCompleteBox> LocationSelectionChangedCommand
        {
            get
            {
                return this.locationSelectionChangedCommand;
            }
            set
            {
                if (Equals(this.locationSelectionChangedCommand, value))
                {
                    return;
                }

                this.locationSelectionChangedCommand = value;
                OnPropertyChanged("LocationSelectionChangedCommand");
            }
        }

        /// <summary>
        /// Gets or sets the search text changed command.
        /// </summary>
        /// <value>
        /// The search text changed command.
        /// </value>
        public DelegateCommand<RadAutoCompleteBox> SearchTextChangedCommand
        {
            get
            {
                return this.searchTextChangedCommand;
            }
            set
            {
                if (Equals(this.searchTextChangedCommand, value))
                {
                    return;
                }

                this.searchTextChangedCommand = value;
                OnPropertyChanged("SearchTextChangedCommand");
            }
        }

        /// <summary>
        /// Static and shared by every instance. It is passed unchanged to
        /// MapAssetItemAction.FilterMapCommand on each filter pass.
        /// </summary>
        public static ZoomRange ZoomRange { get; set; } = new ZoomRange(5, 20);

        /// <summary>
        /// Gets or sets the custom cluster generator.
        /// </summary>
        /// <value>
        /// The custom cluster generator.
        /// </value>
        public CustomClusterGenerator CustomClusterGenerator
        {
            get
            {
                return this.customClusterGenerator;
            }
            set
            {
                if (Equals(this.customClusterGenerator, value))
                {
                    return;
                }

                this.customClusterGenerator = value;
                OnPropertyChanged("CustomClusterGenerator");
            }
        }

        /// <summary>
        /// Gets or sets last exception occured.
        /// </summary>
        /// <value>
        /// The last exception.
        /// </value>
        public Exception LastException
        {
            // Error handlers show an error only when this is null or holds an exception with the
            // same type name. An exception of a different type is then neither stored nor shown.
            get
            {
                return this.lastException;
            }
            set
            {
                if (Equals(this.lastException, value))
                {
                    return;
                }

                this.lastException = value;
                OnPropertyChanged("LastException");
            }
        }

        /// <summary>
        /// Gets or sets the event handler.
        /// </summary>
        /// <value>
        /// The event handler.
        /// </value>
        public EventHandler EventHandler
        {
            // Wraps ReloadGridHandler. The SelectedRoute setter attaches it to the reload event
            // when the route is cleared and detaches it when a route is selected.
            // SelectMapItemEventHandler also invokes it directly.
            get
            {
                return this.eventHandler;
            }
            set
            {
                if (Equals(this.eventHandler, value))
                {
                    return;
                }

                this.eventHandler = value;
                OnPropertyChanged("EventHandler");
            }
        }

        /// <summary>
        /// Gets or sets the event handler for the Map.
        /// </summary>
        public EventHandler MapEventHandler
        {
            // Wraps ReloadMapHandler. It is created in the constructor so that the delegate has a
            // stable identity.
            get
            {
                return this.mapEventHandler;
            }
            set
            {
                if (Equals(this.mapEventHandler, value))
                {
                    return;
                }

                this.mapEventHandler = value;
                OnPropertyChanged("MapEventHandler");
            }
        }

        /// <summary>
        /// Gets the reload grid.
        /// </summary>
        /// <value>
        /// The reload grid.
        /// </value>
        public ReloadGridEvent ReloadGrid { get { return ReloadGridEvent.Instance; } }

        /// <summary>
        /// Gets the reload map.
        /// </summary>
        public ReloadGridEvent ReloadMap { get { return ReloadGridEvent.MapInstance; } }

        /// <summary>
        /// Gets a value indicating whether to show the route on map.
        /// </summary>
        public override bool ShowRoute
        {
            get
            {
                return base.ShowRoute;
            }
            set
            {
                // The base class stores the value first, so the Add, Edit and Delete predicates
                // see the new ShowRoute when they are re-queried. The null-conditional calls skip
                // any command that is not yet created.
                base.ShowRoute = value;
                (this.AddCommand as DelegateCommand)?.RaiseCanExecuteChanged();
                (this.EditCommand as DelegateCommand)?.RaiseCanExecuteChanged();
                (this.DeleteCommand as DelegateCommand)?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets the asset title.
        /// </summary>
        public string AssetTitle
        {
            get
            {
                return this.assetTitle;
            }
            set
            {
                if (string.Equals(this.assetTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.assetTitle = value;
                OnPropertyChanged("AssetTitle");
            }
        }

        /// <summary>
        /// Set in LoadGridData from the HistoryDays resource string, formatted with the configured
        /// keep-days value or 5.
        /// </summary>
        public string HistoryButtonTooltip
        {
            get
            {
                return this.historyButtonTooltip;
            }
            set
            {
                if (string.Equals(this.historyButtonTooltip, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.historyButtonTooltip = value;
                OnPropertyChanged("HistoryButtonTooltip");
            }
        }

        /// <summary>
        /// Gets or sets the command for clearing the selection and reloading the grid and map.
        /// </summary>
        /// <value>
        /// Command for reloading the grid and the map.
        /// </value>
        public DelegateCommand ClearSelectionCommand
        {
            get
            {
                return this.clearSelectionCommand;
            }
            set
            {
                if (Equals(this.clearSelectionCommand, value))
                {
                    return;
                }

                this.clearSelectionCommand = value;
                OnPropertyChanged("ClearSelectionCommand");
            }
        }

        /// <summary>
        /// Gets the code of the currency from the current master company.
        /// </summary>
        public string CurrencyCode
        {
            // Refreshed on every LoadGridData from the master company currency's code. The private
            // setter keeps it read-only for bindings.
            get
            {
                return this.currencyCode;
            }
            private set
            {
                if (string.Equals(this.currencyCode, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.currencyCode = value;
                OnPropertyChanged("CurrencyCode");
            }
        }

        /// <summary>
        /// Gets or sets the list of vehicle details.
        /// </summary>
        public List<VehicleDetail> VehicleDetailList
        {
            get
            {
                return this.vehicleDetailList;
            }
            // Skips SetProperty when the same list instance is assigned again. LoadSettings writes
            // the field directly, so that path raises no change notification.
            set
            {
                if (Equals(this.vehicleDetailList, value))
                {
                    return;
                }

                this.SetProperty(ref this.vehicleDetailList, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the location is selected.
        /// </summary>
        public bool LocationSelected
        {
            get
            {
                return this.locationSelected;
            }
            set
            {
                if (this.locationSelected == value)
                {
                    return;
                }

                this.locationSelected = value;
                OnPropertyChanged("LocationSelected");
            }
        }

        /// <summary>
        /// Gets or sets the way points, staring point and destination point.
        /// </summary>
        public ObservableCollection<WayPointItem> WayPoints
        {
            get
            {
                return this.wayPoints;
            }
            // Holds the pickup and destination markers that DrawRoute adds. Most route-clearing
            // paths empty it.
            set
            {
                if (Equals(this.wayPoints, value))
                {
                    return;
                }

                this.SetProperty(ref this.wayPoints, value);
            }
        }

        /// <summary>
        /// Gets or sets the rad map.
        /// </summary>
        /// <value>
        /// The rad map.
        /// </value>
        public RadMap RadMap
        {
            get
            {
                return this.radMap;
            }
            set
            {
                if (Equals(this.radMap, value))
                {
                    return;
                }

                this.radMap = value;
                OnPropertyChanged("RadMap");
            }
        }

        /// <summary>
        /// Gets or sets the main Panel
        /// </summary>
        public StackPanel MainPanel
        {
            get
            {
                return this.mainPanel;
            }
            set
            {
                if (Equals(this.mainPanel, value))
                {
                    return;
                }

                this.mainPanel = value;
                OnPropertyChanged("MainPanel");
            }
        }

        /// <summary>
        /// Gets or sets the route layer.
        /// </summary>
        /// <value>
        /// The route layer.
        /// </value>
        public VisualizationLayer RouteLayer
        {
            get
            {
                return this.routeLayer;
            }
            set
            {
                if (Equals(this.routeLayer, value))
                {
                    return;
                }

                this.routeLayer = value;
                OnPropertyChanged("RouteLayer");
            }
        }

        /// <summary>
        /// Gets or sets the history layer.
        /// </summary>
        /// <value>
        /// The history layer.
        /// </value>
        public VisualizationLayer HistoryLayer
        {
            get
            {
                return this.historyLayer;
            }
            set
            {
                if (Equals(this.historyLayer, value))
                {
                    return;
                }

                this.historyLayer = value;
                OnPropertyChanged("HistoryLayer");
            }
        }

        /// <summary>
        /// Gets or sets the information layer.
        /// </summary>
        /// <value>
        /// The information layer.
        /// </value>
        public VisualizationLayer InformationLayer
        {
            get
            {
                return this.informationLayer;
            }
            set
            {
                if (Equals(this.informationLayer, value))
                {
                    return;
                }

                this.informationLayer = value;
                OnPropertyChanged("InformationLayer");
            }
        }

        /// <summary>
        /// Gets or sets the map items.
        /// </summary>
        /// <value>
        /// The map items.
        /// </value>
        public ObservableCollection<MapAssetItem> MapItems
        {
            get
            {
                return this.mapItems;
            }
            // Replaced as a whole by OnFilterMapCommand with the filtered assets. DrawRoute and
            // ResetViewModel clear it in place.
            set
            {
                if (Equals(this.mapItems, value))
                {
                    return;
                }

                this.SetProperty(ref this.mapItems, value);
            }
        }

        /// <summary>
        /// Search suggestions. SeedSearchMapItems rebuilds this list with three entries per asset.
        /// </summary>
        public ObservableCollection<string> SearchMapAssetItems
        {
            get
            {
                return this.searchMapAssetItems;
            }
            set
            {
                if (Equals(this.searchMapAssetItems, value))
                {
                    return;
                }

                this.searchMapAssetItems = value;
                OnPropertyChanged("SearchMapAssetItems");
            }
        }

        /// <summary>
        /// Derived from SelectedItem. The SelectedItem and SelectedRoute setters raise its change
        /// notification by name.
        /// </summary>
        public bool IsSeletedItem
        {
            get
            {
                return (this.SelectedItem != null);
            }
        }

        /// <summary>
        /// Gets or sets the routes.
        /// </summary>
        /// <value>
        /// The routes.
        /// </value>
        public ObservableCollection<Route> Routes
        {
            get
            {
                return this.routes;
            }
            set
            {
                if (Equals(this.routes, value))
                {
                    return;
                }

                this.routes = value;
                OnPropertyChanged("Routes");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is route seleted.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is route seleted; otherwise, <c>false</c>.
        /// </value>
        public bool IsRouteSeleted
        {
            get
            {
                return this.isRouteSeleted;
            }
            // Mirrors whether SelectedRoute is non-null. The SelectedRoute setter and
            // ResetViewModel update it.
            set
            {
                if (this.isRouteSeleted == value)
                {
                    return;
                }

                this.isRouteSeleted = value;
                OnPropertyChanged("IsRouteSeleted");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [styletronic checked].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [styletronic checked]; otherwise, <c>false</c>.
        /// </value>
        public override bool StyletronicChecked
        {
            get
            {
                return this.styletronicChecked;
            }
            set
            {
                if (this.styletronicChecked == value)
                {
                    return;
                }

                this.SetProperty(ref this.styletronicChecked, value);
            }
        }

        /// <summary>
        /// Gets or sets whether the TransAM option is checked
        /// </summary>
        public override bool TransAM
        {
            get
            {
                return this.internalTelematic;
            }
            set
            {
                if (this.internalTelematic == value)
                {
                    return;
                }

                this.SetProperty(ref this.internalTelematic, value);
            }
        }

        /// <summary>
        /// Gets or sets whether the CashDesk option is checked
        /// </summary>
        public override bool CashDeskChecked
        {
            get
            {
                return this.cashDesk;
            }
            set
            {
                if (this.cashDesk == value)
                {
                    return;
                }

                this.SetProperty(ref this.cashDesk, value);
            }
        }

        /// <summary>
        /// Gets or sets whether the label of the map item should be visible or not
        /// </summary>
        public bool TextToggle
        {
            get
            {
                return this.textToggle;
            }
            set
            {
                if (this.textToggle == value)
                {
                    return;
                }

                this.SetProperty(ref this.textToggle, value);
            }
        }

        /// <summary>
        /// Gets the current provider
        /// </summary>
        public MapProviderBase Provider
        {
            // Each read returns a new provider instance, so a binding that reads it twice gets two
            // different objects.
            get
            {
                return new OpenStreetDarkMapProvider();
            }
        }

        /// <summary>
        /// Gets or sets the currency.
        /// </summary>
        /// <value>
        /// The currency.
        /// </value>
        public Currency Currency
        {
            get
            {
                return this.currency;
            }
            set
            {
                if (Equals(this.currency, value))
                {
                    return;
                }

                this.currency = value;
                OnPropertyChanged("Currency");
            }
        }

        /// <summary>
        /// Gets  or sets the selected map item
        /// </summary>
        public MapAssetItem SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
            set
            {
                if (Equals(this.selectedItem, value))
                {
                    return;
                }

                // A non-null asset refreshes the quick-view panel for that asset. Null only clears
                // the selection and leaves view mode.
                if ((value != null))
                {
                    // Switching directly from one asset to another first leaves edit mode and
                    // service-selection mode and restores the default panel width.
                    if ((this.selectedItem != null))
                    {
                        this.SwitchToViewMode();
                    }

                    this.selectedItem = value;

                    this.OnPropertyChanged("IsSeletedItem");

                    // QuickViewMapItems must already be loaded, which LoadQuickView does in the
                    // constructor. Its title is copied onto the asset as the header resource.
                    this.selectedItem.SelectedMainHeaderResource = this.QuickViewMapItems.Title;

                    // Runs before previousSelectedItem is updated below. Items hidden for overflow
                    // are therefore parked under the provider of the asset that was selected
                    // before this one.
                    this.ChangeVisibilityByProvider(value);

                    this.IsMainContentVisible = true;
                    // Services data is refreshed before the quick-view data, for the newly stored
                    // asset.
                    MapQuickViewHelper.RefreshServicesData(this.QuickViewMapItems, this.selectedItem);
                    MapQuickViewHelper.RefreshQuickViewData(this.QuickViewMapItems, this.selectedItem);
                }
                else
                {
                    this.selectedItem = value;
                    this.OnPropertyChanged("IsSeletedItem");
                    this.SwitchToViewMode();
                }

                this.SetProperty(ref this.selectedItem, value);
                // Tracks every assignment, so clearing the selection leaves previousSelectedItem
                // null. The next ChangeVisibilityByProvider call then falls back to the new asset.
                this.SetProperty(ref this.previousSelectedItem, value);

                this.OnPropertyChanged(() => IsSeletedItem);
                this.OnPropertyChanged(() => SelectedItem);
                // EditModeCommand's predicate reads SelectedItem, so bound buttons must re-query
                // after each change.
                this.EditModeCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets  or sets the selected route
        /// </summary>
        public Route SelectedRoute
        {
            get
            {
                return this.selectedRoute;
            }
            // Any change of route also redraws the route, clears the asset selection and refreshes
            // the pickup and destination bindings.
            set
            {
                if (Equals(this.selectedRoute, value))
                {
                    return;
                }

                this.SetProperty(ref this.selectedRoute, value);
                (this.EditCommand as DelegateCommand).RaiseCanExecuteChanged();
                (this.DeleteCommand as DelegateCommand).RaiseCanExecuteChanged();
                this.ClearSelectionCommand.RaiseCanExecuteChanged();

                // Selecting a route detaches ReloadGridHandler from the grid reload event and
                // disables the filters. Clearing the route reattaches the handler and enables
                // them. The early return on equal values means the handler is attached only after
                // a real change from a route to null, and never while the initial value is still
                // null.
                if ((this.selectedRoute == null))
                {
                    this.ReloadGrid.reloadGridEvent += this.EventHandler;
                    this.IsFilterEnable = true;
                }
                else
                {
                    this.ReloadGrid.reloadGridEvent -= this.EventHandler;
                    this.IsFilterEnable = false;
                }

                // DrawRoute clears waypoints, the route layer and the map assets. For a route with
                // both a pickup and a destination, it asks mapService for a path, which arrives
                // later through MapServiceMapActionFinish.
                this.DrawRoute();
                // An asset selection and a route selection never stay set together. Choosing a
                // route drops the asset.
                this.SelectedItem = null;
                this.IsRouteSeleted = (value != null);

                this.OnPropertyChanged(() => IsSeletedItem);
                this.OnPropertyChanged(() => IsRouteSelected);
                this.OnPropertyChanged("PickupLocation");
                this.OnPropertyChanged("DestinationLocation");
                this.OnPropertyChanged("IsRouteSelected");
            }
        }

        /// <summary>
        /// Gets the pickup location of the route.
        /// </summary>
        public Location? PickupLocation
        {
            get
            {
                // Returns null unless a route is selected and both pickup coordinates are present.
                // DrawRoute stops at this point when it is null.
                if (SelectedRoute == null || !SelectedRoute.PickupLatitude.HasValue || !SelectedRoute.PickupLongitude.HasValue)
                {
                    return null;
                }

                return new Location((double)SelectedRoute.PickupLatitude, (double)SelectedRoute.PickupLongitude);
            }
        }

        /// <summary>
        /// Gets the destination location of the route.
        /// </summary>
        public Location? DestinationLocation
        {
            get
            {
                // Returns null unless a route is selected and both destination coordinates are
                // present. DrawRoute then shows only the pickup marker and requests no path.
                if (SelectedRoute == null || !SelectedRoute.DestinationLongitude.HasValue || !SelectedRoute.DestinationLatitude.HasValue)
                {
                    return null;
                }

                return new Location((double)SelectedRoute.DestinationLatitude, (double)SelectedRoute.DestinationLongitude);
            }
        }

        /// <summary>
        /// Gets or sets  a value indicating whether to show the top block of the search screen, containing the list of routes and the filters
        /// </summary>
        public bool IsMainContentVisible
        {
            get
            {
                return this.isMainContentVisible;
            }
            set
            {
                if (this.isMainContentVisible == value)
                {
                    return;
                }

                this.SetProperty(ref this.isMainContentVisible, value);
            }
        }

        /// <summary>
        /// Gets or sets command for show the list of realtes command
        /// </summary>
        public DelegateCommand ExpandSearchCommand
        {
            get
            {
                return this.expandSearchCommand;
            }
            set
            {
                if (Equals(this.expandSearchCommand, value))
                {
                    return;
                }

                this.expandSearchCommand = value;
                OnPropertyChanged("ExpandSearchCommand");
            }
        }

        public DelegateCommand EditModeCommand
        {
            get
            {
                return this.editModeCommand;
            }
            set
            {
                if (Equals(this.editModeCommand, value))
                {
                    return;
                }

                this.editModeCommand = value;
                OnPropertyChanged("EditModeCommand");
            }
        }

        /// <summary>
        /// Gets or sets the selection command for a map item
        /// </summary>
        public DelegateCommand<MapAssetItem> MapItemClickCommand
        {
            get
            {
                return this.mapItemClickCommand;
            }
            set
            {
                if (Equals(this.mapItemClickCommand, value))
                {
                    return;
                }

                this.mapItemClickCommand = value;
                OnPropertyChanged("MapItemClickCommand");
            }
        }

        /// <summary>
        /// Gets or sets the get History Command
        /// </summary>
        public DelegateCommand<MapAssetItem> GetHistoryCommand
        {
            get
            {
                return this.getHistoryCommand;
            }
            set
            {
                if (Equals(this.getHistoryCommand, value))
                {
                    return;
                }

                this.getHistoryCommand = value;
                OnPropertyChanged("GetHistoryCommand");
            }
        }

        /// <summary>
        /// Gets or sets the map zooming finished command.
        /// </summary>
        public DelegateCommand MapZoomingFinishedCommand
        {
            get
            {
                return this.mapZoomingFinishedCommand;
            }
            set
            {
                if (Equals(this.mapZoomingFinishedCommand, value))
                {
                    return;
                }

                this.mapZoomingFinishedCommand = value;
                OnPropertyChanged("MapZoomingFinishedCommand");
            }
        }

        /// <summary>
        /// Gets or sets the selected history provider
        /// </summary>
        public HistoryProvider HistoryProvider
        {
            get
            {
                return this.historyProvider;
            }
            set
            {
                if (Equals(this.historyProvider, value))
                {
                    return;
                }

                this.historyProvider = value;
                OnPropertyChanged("HistoryProvider");
            }
        }

        public string BtnHistoryText
        {
            get
            {
                return this.btnHistoryText;
            }
            set
            {
                if (string.Equals(this.btnHistoryText, value, StringComparison.Ordinal))
                {                    
                    return;
                }

                // CanClearSelection is derived from this text, so its change notification is
                // raised together with the text's.
                this.btnHistoryText = value;
                OnPropertyChanged("CanClearSelection");
                OnPropertyChanged("BtnHistoryText");
            }
        }

        public bool CanClearSelection
        {
            get
            {
                // True while the button reads History, which means no history trail is shown. The
                // comparison ignores case.
                return string.Compare(this.BtnHistoryText, this.historyLabel, true) == 0;
            }            
        }

        public bool IsInEditMode
        {
            get
            {
                return this.isInEditMode;
            }
            set
            {
                if (this.isInEditMode == value)
                {
                    return;
                }

                // Leaving edit mode writes the quick-view settings back through
                // MapQuickViewHelper.ApplySettings before the flag is stored.
                if (value)
                {
                    this.AssetTitle = "WellaVo.Resources:Strings:AssetSettings".GetLocalizedValue<string>();
                }
                else
                {
                    this.AssetTitle = "WellaVo.Resources:Strings:Asset".GetLocalizedValue<string>();
                    MapQuickViewHelper.ApplySettings(this.QuickViewMapItems);
                }

                this.SetProperty(ref this.isInEditMode, value);
            }
        }

        public bool IsSelectServiceMode
        {
            get
            {
                return this.isSelectServiceMode;
            }
            set
            {
                if (this.isSelectServiceMode == value)
                {
                    return;
                }

                this.isSelectServiceMode = value;
                OnPropertyChanged("IsSelectServiceMode");
            }
        }

        public DelegateCommand SelectServiceCommand
        {
            get
            {
                return this.selectServiceCommand;
            }
            set
            {
                if (Equals(this.selectServiceCommand, value))
                {
                    return;
                }

                this.selectServiceCommand = value;
                OnPropertyChanged("SelectServiceCommand");
            }
        }

        public DelegateCommand<string> SelectServiceForProviderCommand
        {
            get
            {
                return this.selectServiceForProviderCommand;
            }
            set
            {
                if (Equals(this.selectServiceForProviderCommand, value))
                {
                    return;
                }

                this.selectServiceForProviderCommand = value;
                OnPropertyChanged("SelectServiceForProviderCommand");
            }
        }

        public MapQuickView QuickViewMapItems
        {
            get
            {
                return this.quickViewMapItems;
            }
            set
            {
                if (Equals(this.quickViewMapItems, value))
                {
                    return;
                }

                this.quickViewMapItems = value;
                // CanExecuteSelectServiceCommand counts visible items of this object, so replacing
                // it also raises that property's change notification.
                OnPropertyChanged("CanExecuteSelectServiceCommand");
                OnPropertyChanged("QuickViewMapItems");
            }
        }

        public ObservableCollection<ServiceProviderItem> ServicesList
        {
            get
            {
                return this.servicesList;
            }
            private set
            {
                if (Equals(this.servicesList, value))
                {
                    return;
                }

                this.servicesList = value;
                // HasAvailableServicesToSelect reads this collection, so replacing it also raises
                // that property's change notification.
                OnPropertyChanged("HasAvailableServicesToSelect");
                OnPropertyChanged("ServicesList");
            }
        }

        public bool CanExecuteSelectServiceCommand
        {
            get
            {
                // Counts the visible quick-view items. Four visible gives true and five gives
                // false, because the limit is QuickViewItemsMaxCount.
                return this.QuickViewMapItems.QuickViewItemsList.Where(x => x.IsVisible).ToList().Count < QuickViewItemsMaxCount;
            }
        }

        public bool CanSelectService
        {
            get
            {
                return this.canSelectService;
            }
            set
            {
                if (this.canSelectService == value)
                {
                    return;
                }

                this.canSelectService = value;
                OnPropertyChanged("CanSelectService");
            }
        }

        public double MainPanelWidth
        {
            get
            {
                return this.mainPanelWidth;
            }
            set
            {
                if (this.mainPanelWidth == value)
                {
                    return;
                }

                this.mainPanelWidth = value;
                OnPropertyChanged("MainPanelWidth");
            }
        }

        public string FullDataKeepDays
        {
            get
            {
                return this.fullDataKeepDays;
            }
            set
            {
                if (string.Equals(this.fullDataKeepDays, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.fullDataKeepDays = value;
                OnPropertyChanged("FullDataKeepDays");
            }
        }

        public bool HasAvailableServicesToSelect
        {
            get
            {
                // True when the service chooser has at least one service to offer. The
                // select-service commands raise this after refilling ServicesList.
                return ServicesList.Any();
            }
        }

        public bool FirstTime
        {
            get
            {
                return this.firstTime;
            }
            set
            {
                if (this.firstTime == value)
                {
                    return;
                }

                this.firstTime = value;
                OnPropertyChanged("FirstTime");
            }
        }

        public bool HasTrailer
        {
            get
            {
                // Always false in this class.
                return false;
            }
        }

        public bool IsRouteSelected
        {
            get
            {
                // Same test as IsRouteSeleted, but computed from SelectedRoute instead of stored.
                return (this.SelectedRoute != null);
            }
        }

        public ObservableCollection<HistoryItem> HistoryItems
        {
            get
            {
                // Trail points of the asset whose history is shown. FilterHistoryItemsByZoomLevel
                // toggles each point's IsVisible.
                return this.historyItems;
            }
            set
            {
                if (Equals(this.historyItems, value))
                {
                    return;
                }

                this.historyItems = value;
                OnPropertyChanged("HistoryItems");
            }
        }

        public ObservableCollection<PolylineData> HistoryLines
        {
            get
            {
                // Created on first use by HistoryLine and cleared in place after that.
                return this.historyLines;
            }
            set
            {
                if (Equals(this.historyLines, value))
                {
                    return;
                }

                this.historyLines = value;
                OnPropertyChanged("HistoryLines");
            }
        }

        #endregion

        #region Public Methods

        public void ReloadGridHandler(object sender, EventArgs args)
        {
            // Captures the map's center and zoom before reloading routes and writes them back
            // afterward, so the viewport ends where it started.
            var radMapCenter = this.RadMap.Center;
            var radMapZoom = this.RadMap.ZoomLevel;
            this.LoadGridData();
            this.RadMap.Center = radMapCenter;
            this.RadMap.ZoomLevel = radMapZoom;
        }

        public void ReloadMapHandler(object sender, EventArgs args)
        {
            var radMapCenter = this.RadMap.Center;
            var radMapZoom = this.RadMap.ZoomLevel;
            // The route is read before LoadMapData runs. Assets are fetched again only when no
            // route was selected, because DrawRoute emptied MapItems while a route was shown.
            Route selectedRoute = this.SelectedRoute;
            this.LoadMapData();
            this.RadMap.Center = radMapCenter;
            this.RadMap.ZoomLevel = radMapZoom;
            if (selectedRoute == null)
            {
                this.GetMapItems();
            }
        }

        public void ClearMapSelection()
        {
            // Clearing SelectedItem also leaves edit and service-selection modes. Every asset is
            // then unmarked, not only the one that was selected.
            this.SelectedItem = null;
            foreach (var item in this.MapItems)
            {
                item.IsSelected = false;
            }
        }

        public void GetMapItems()
        {
            // Before LoadSettings has run, the history, route layer and waypoints are cleared
            // first. After that, only the filter pass runs.
            if (!this.settingsLoaded)
            {
                this.ClearRoutePanels();
            }

            this.OnFilterMapCommand();
        }

        public void ClearRoutePanels()
        {
            // HistoryItems may still be null before any history was fetched. RouteLayer must
            // already be assigned by the view.
            this.HistoryItems?.Clear();
            this.RouteLayer.Items.Clear();
            this.WayPoints.Clear();
        }

        public void InitMapProviders()
        {
            try
            {
                // Each call creates a new MapAction and subscribes to it. ResetViewModel
                // unsubscribes the current instance before the reset flag lets LoadViewModel call
                // this again.
                this.mapService = new MapAction();
                this.mapService.MapActionFinish += this.MapServiceMapActionFinish;
            }
            catch (Exception ex)
            {
                // An error is shown only when no exception has been stored yet, or when the new
                // one has the same type name as the stored one.
                if (this.LastException == null || string.Compare(ex.GetType().Name, this.LastException.GetType().Name) == 0)
                {
                    this.LastException = ex;
                    MessageService.ShowErrorBox(ex);
                }
            }
        }

        /// <summary>
        /// Loads the settings.
        /// </summary>
        public void LoadSettings()
        {
            using (var context = new WellaVoDbContext())
            {
                // All VehicleDetail rows are loaded into the context and copied out of Local into
                // a new list. The list therefore stays usable after the context is disposed.
                context.VehicleDetail.Load();
                this.vehicleDetailList = new List<VehicleDetail>(context.VehicleDetail.Local);
                this.Currency = context.GetMasterCompanyCurrency();
            }

            // From now on, GetMapItems no longer clears the route panels before filtering.
            this.settingsLoaded = true;
        }

        public override void LoadViewModel()
        {
            // The one-time block runs only after construction or a reset. Its steps in order:
            // reload the quick view, load settings, clear the route panels, then create and
            // subscribe the map service.
            if (!this.IsLoadQuickViewInitialized)
            {
                LoadQuickView();
                this.LoadSettings();
                this.ClearRoutePanels();
                this.InitMapProviders();
            }

            // Routes reload on every call. Map data loads only while FirstTime is false.
            this.LoadGridData();
            if (!FirstTime)
            {
                this.LoadMapData();
            }
        }

        /// <summary>
        /// This method is for checking mandatory data like number series.
        /// </summary>
        public override void CheckForMandatoryData()
        {
            using (var context = new WellaVoDbContext())
            {
                // The two checks are independent, so one call can add both the expired message and
                // the no-open-series message.
                if (context.NumberSeriesHasExpired(NrSeriesEntityName))
                {
                    NotificationMessages.Add(string.Format(this.numberSeriesHasExpiredNotificationMessage, NrSeriesEntityName));
                }

                if (!context.HasOpenNumberSeries(NrSeriesEntityName))
                {
                    NotificationMessages.Add(string.Format(this.noOpenNumberSeries, NrSeriesEntityName));
                }
            }
        }

        public override void OnKeyUpCommand(KeyEventArgs e)
        {
            // Only Enter rebuilds the search expression and reloads. LoadGridData uses
            // SearchLambdaExpression when PeriodChecked is null or false.
            if (e.Key != Key.Return)
            {
                return;
            }

            base.SearchLambdaExpression = this.GetLambdaExpression<Route>();
            this.LoadViewModel();
        }

        /// <summary>
        /// Sets the isSelected to false for the items that are different from the current selected item
        /// </summary>
        /// <param name="currentItem">The SelectedDevice</param>
        public void ClearPopUps(MapAssetItem currentItem)
        {
            // Compares by reference. Only the passed item keeps IsSelected, and a null argument
            // unmarks every asset.
            foreach (var item in this.MapItems)
            {
                if (currentItem != item)
                {
                    item.IsSelected = false;
                }
            }
        }

        public void SeedSearchMapItems()
        {
            // Adds plate, VIN and code for each asset, so two assets give six entries. Duplicates
            // and null values are added as they come.
            this.SearchMapAssetItems.Clear();
            foreach (var item in this.MapItems)
            {
                this.SearchMapAssetItems.Add(item.PlateNo);
                this.SearchMapAssetItems.Add(item.VIN);
                this.SearchMapAssetItems.Add(item.Code);
            }
        }

        public void LoadQuickView()
        {
            // Set before anything else, so a LoadViewModel running later in the same construction
            // skips its one-time block.
            this.IsLoadQuickViewInitialized = true;

            // The assembly name is the key for the property store. SaveQuickView uses the same
            // key, so a saved layout is read back here.
            var assemblyName = Assembly.GetAssembly(this.GetType()).GetName().Name;

            var propertyStorage = new PropertyStore(assemblyName);
            this.QuickViewMapItems = propertyStorage.LoadQuickView(PropertyStore.MapProvider.Provider1);
            var telematicsSeriviceExtension = new TelematicsSeriviceExtension();
            telematicsSeriviceExtension.Initialize();
            // Each item gets the matching service setting and its icon. An item with no matching
            // setting gets a null setting and a null icon.
            foreach (var item in this.QuickViewMapItems.QuickViewItemsList)
            {
                var serviceProvider = item.ServiceProvider.ToString();
                var setting = telematicsSeriviceExtension.FindServiceSetting(serviceProvider, item.ServiceName);
                item.Setting = setting;
                item.IconResourceName = setting?.IconName;
            }

            MapQuickViewHelper.ApplySettings(this.QuickViewMapItems);

            this.OnPropertyChanged(() => this.QuickViewMapItems);
        }

        public override void ResetViewModel()
        {
            // The handler is detached before anything else. InitMapProviders can then subscribe a
            // new MapAction without the old one still calling back.
            if (this.mapService != null)
            {
                this.mapService.MapActionFinish -= this.MapServiceMapActionFinish;
            }
            // Clears the asset selection first, which leaves edit and service-selection modes, and
            // then empties all collections.
            this.ClearMapSelection();
            this.IsLoadQuickViewInitialized = false;
            this.WayPoints.Clear();

            this.RouteLayer.Items.Clear();
            this.InformationLayer.Items.Clear();
            this.MapItems.Clear();
            this.SearchMapAssetItems.Clear();
            this.Routes.Clear();
            this.ServicesList.Clear();

            this.HistoryItems?.Clear();
            this.HistoryLines?.Clear();

            this.IsRouteSeleted = false;
            // If a route was selected, this triggers the setter's side effects. DrawRoute returns
            // at the missing pickup before calling mapService, and the grid reload handler is
            // reattached.
            this.SelectedRoute = null;
            ShowRoute = false;
            this.IsBusy = false;
            this.LastException = null;
            this.FirstTime = true;
            // Assumes LoadSettings has filled VehicleDetailList. Routes must also be non-null,
            // which LoadGridData sets only in some branches.
            this.VehicleDetailList.Clear();
            this.LocationSelected = false;
        }

        public void SaveQuickView()
        {
            // Same store and key as LoadQuickView, so the layout written here is the one read back
            // on the next load.
            var assemblyName = Assembly.GetAssembly(this.GetType()).GetName().Name;

            var propertyStorage = new PropertyStore(assemblyName);
            propertyStorage.SaveQuickView(this.QuickViewMapItems, PropertyStore.MapProvider.Provider1);
        }
        #endregion

        #region Private and Protected methods

        private void ChangeVisibilityByProvider(MapAssetItem value)
        {
            // SingleOrDefault throws if more than one service-provider item is tagged STYLETRONIC.
            // The TRANSAM lookup uses FirstOrDefault and takes the first match.
            var styletronicItem = this.QuickViewMapItems.ServiceProviderItems.SingleOrDefault(x => x.ServiceProvider == TelematicsEnumServiceEnum.STYLETRONIC);
            var transAmItem = this.QuickViewMapItems.ServiceProviderItems.FirstOrDefault(x => x.ServiceProvider == TelematicsEnumServiceEnum.TRANSAM);
            var cashDeskItem = this.QuickViewMapItems.QuickViewItemsList.FirstOrDefault(x => x.ServiceProvider == TelematicsEnumServiceEnum.TRANSAM);

            var isVisibleStyletronic = false;
            var isVisibleTransAm = false;

            // A TransAM asset shows only the TransAM panel and a Styletronic asset only the
            // Styletronic panel. A CashDesk asset shows both. Any other provider leaves both flags
            // false and leaves the panels' own visibility untouched.
            switch (value.Provider)
            {
                case TelematicsProvider.TransAM:
                    if (styletronicItem != null)
                    {
                        styletronicItem.IsVisibleProvider = isVisibleStyletronic = false;
                    }

                    if (transAmItem != null)
                    {
                        isVisibleTransAm = transAmItem.IsVisibleProvider = true;
                    }

                    break;
                case TelematicsProvider.Styletronic:
                    if (styletronicItem != null)
                    {
                        styletronicItem.IsVisibleProvider = isVisibleStyletronic = true;
                    }

                    if (transAmItem != null)
                    {
                        transAmItem.IsVisibleProvider = isVisibleTransAm = false;
                    }

                    break;
                case TelematicsProvider.CashDesk:
                    if (styletronicItem != null)
                    {
                        styletronicItem.IsVisibleProvider = isVisibleStyletronic = true;
                    }

                    if (transAmItem != null)
                    {
                        transAmItem.IsVisibleProvider = isVisibleTransAm = true;
                    }
                    break;
            }

            // Quick-view items of the two providers take the flags decided above. Items of every
            // other service provider keep their current visibility.
            this.QuickViewMapItems.QuickViewItemsList.ToList().ForEach(x =>
            {
                if (x.ServiceProvider == TelematicsEnumServiceEnum.STYLETRONIC)
                {
                    x.IsVisible = isVisibleStyletronic;
                }
                else if (x.ServiceProvider == TelematicsEnumServiceEnum.TRANSAM)
                {
                    x.IsVisible = isVisibleTransAm;
                }
            });

            // With seven visible items, for example, the sixth and seventh in list order are
            // hidden and collected in removedItems.
            var countVisibleItems = this.QuickViewMapItems.QuickViewItemsList.Where(x => x.IsVisible).ToList().Count;
            if (countVisibleItems > QuickViewItemsMaxCount)
            {
                var removedItems = new List<QuickViewItem>();
                foreach (var item in this.QuickViewMapItems.QuickViewItemsList.Where(x => x.IsVisible).Skip(QuickViewItemsMaxCount))
                {
                    item.IsVisible = false;
                    removedItems.Add(item);
                }

                // Hidden items are parked under the previous asset's provider. They are appended
                // to that provider's list when it already has items, or stored as a new entry when
                // the provider has none.
                var previousSelectedProvider = this.previousSelectedItem ?? value;

                if (this.hiddenProviderServicesQuickView.ContainsKey(previousSelectedProvider.Provider) && this.hiddenProviderServicesQuickView[previousSelectedProvider.Provider].Any())
                {
                    this.hiddenProviderServicesQuickView[previousSelectedProvider.Provider].AddRange(removedItems);
                }

                if (!this.hiddenProviderServicesQuickView.ContainsKey(previousSelectedProvider.Provider))
                {
                    this.hiddenProviderServicesQuickView.Add(previousSelectedProvider.Provider, removedItems);
                }
            }

            // If nothing is parked for the new asset's provider, no items are restored and empty
            // lists are not pruned.
            if (!this.hiddenProviderServicesQuickView.ContainsKey(value.Provider))
            {
                return;
            }

            // Restores parked items from every provider's list, matched by UniqueIdentifier, until
            // five are visible. With three visible and four parked, the first two in list order
            // return and the other two stay parked.
            var visibleItemsCount = this.QuickViewMapItems.QuickViewItemsList.Where(x => x.IsVisible).ToList().Count;
            foreach (var quickItem in this.QuickViewMapItems.QuickViewItemsList)
            {
                foreach (var item in this.hiddenProviderServicesQuickView.Values)
                {
                    if (item.Select(x => x.UniqueIdentifier).Contains(quickItem.UniqueIdentifier) && visibleItemsCount < QuickViewItemsMaxCount)
                    {
                        quickItem.IsVisible = true;
                        item.Remove(quickItem);
                        visibleItemsCount++;
                    }
                }
            }

            // The keys are copied with ToList because entries are removed inside the loop.
            // Removing from the dictionary while enumerating it directly would throw.
            foreach (var key in this.hiddenProviderServicesQuickView.Keys.ToList())
            {
                if (!this.hiddenProviderServicesQuickView[key].Any())
                {
                    this.hiddenProviderServicesQuickView.Remove(key);
                }
            }
        }

        private void MapServiceMapActionFinish(object sender, MapActionEventArgs e)
        {
            // Only a completed FIND_ROUTE draws anything. NONE and any other action type are
            // ignored here.
            switch (e.MapActionType)
            {
                case MapActionTypeEnum.NONE:
                    break;
                case MapActionTypeEnum.FIND_ROUTE:
                    this.ShowRouteMethod(e);
                    break;
            }
        }

        private void ShowRouteMethod(MapActionEventArgs e)
        {
            // A path with 3000 or fewer points is drawn as one polyline. In that case the empty
            // chunk created here is replaced by e.RoutePath.
            var newPolyLineData = this.GetNewPolyLineData();

            //Split the route in multiples of 999 to prevent map.SetView exception
            if (e.RoutePath.Points.Count > RoutePoints)
            {
                // Trace for 3500 points: chunk one holds points 0 to 1000, chunk two 1000 to 2000,
                // chunk three 2000 to 3000, each 1001 points. The remaining 500 points, 3000 to
                // 3499, are added after the loop.
                for (int i = 0; i < e.RoutePath.Points.Count; i++)
                {
                    newPolyLineData.Points.Add(e.RoutePath.Points[i]);
                    if (newPolyLineData.Points.Count > SmallLinePointsCount)
                    {
                        if (i + 1 < e.RoutePath.Points.Count)
                        {
                            newPolyLineData.Points.Add(e.RoutePath.Points[i + 1]);
                        }

                        this.RouteLayer.Items.Add(newPolyLineData);
                        newPolyLineData = this.GetNewPolyLineData();
                    }
                }
            }
            else
            {
                newPolyLineData = e.RoutePath;
            }

            var locationCollection = new LocationCollection();
            // Only the first and last points of the path frame the view, so a path bending far
            // outside that box can extend past the edges. The path must hold at least one point,
            // because First throws on an empty collection.
            locationCollection.Add(e.RoutePath.Points.First());
            locationCollection.Add(e.RoutePath.Points.Last());
            this.RouteLayer.Items.Add(newPolyLineData);

            this.SetBestView(locationCollection);         
        }

        private PolylineData GetNewPolyLineData()
        {
            var result = new PolylineData();
            result.Points = new LocationCollection();
            // Stroke is the application's LightGrayBrush resource at 2 pixels. The as-cast gives a
            // null stroke when that resource is not a SolidColorBrush.
            result.ShapeFill = new MapShapeFill() { Stroke = Application.Current.Resources["LightGrayBrush"] as SolidColorBrush, StrokeThickness = 2 };
            return result;
        }

        private void OnClearSelectionCommand()
        {
            // The route is cleared first, which reattaches the grid reload handler. The leftover
            // markers and layer items are then removed, and the assets are fetched again because
            // DrawRoute had emptied MapItems.
            this.SelectedRoute = null;
            this.WayPoints.Clear();

            this.RouteLayer.Items.Clear();

            this.GetMapItems();
        }

        private void OnDeleteCommand()
        {
            // The predicate guarantees a selected route, so the id is that route's. The form opens
            // with the Disable action.
            var routeId = this.SelectedRoute == null ? 0 : this.SelectedRoute.Id;
            var form = new FormController<Route, RouteForm>(routeId, DataAction.Disable);
            form.ShowDialog();

            // OnClearRoute sets SelectedRoute to null before the reload is raised. That reattaches
            // ReloadGridHandler, so this instance's grid reloads too. Reversing the two lines
            // would skip that reload.
            this.OnClearRoute();
            this.ReloadGrid.RaiseEvent(this, EventArgs.Empty);
        }

        private void OnEditCommand()
        {
            var routeId = this.SelectedRoute == null ? 0 : this.SelectedRoute.Id;
            var dataAction = DataAction.Update;
            // A route with an end time, or with more than one service link, opens as a
            // closed-route update. A route with no end time and one service link opens as a normal
            // update.
            if (this.SelectedRoute.RouteEndTime.HasValue || this.SelectedRoute.RouteServiceLink.Count > 1)
            {
                dataAction = DataAction.UpdateClosedRoute;
            }

            var form = new FormController<Route, RouteForm>(routeId, dataAction);
            var showDialog = form.ShowDialog();
            // A cancelled dialog returns false and leaves everything as it was. A null result is
            // not treated as cancel.
            if (showDialog == false)
            {
                return;
            }

            // The reload is raised while the route is still selected, which is when
            // ReloadGridHandler is detached. The route is then looked up by id in the current
            // Routes, and SingleOrDefault yields null when it is absent.
            this.ReloadGrid.RaiseEvent(this, EventArgs.Empty);
            this.OnClearRoute();
            this.SelectedRoute = this.Routes.SingleOrDefault(x => x.Id == routeId);
        }

        private void OnAddCommand()
        {
            // The current route's id, or 0 when none is selected, is passed to the form together
            // with the Insert action.
            var routeId = this.SelectedRoute == null ? 0 : this.SelectedRoute.Id;

            var form = new FormController<Route, RouteForm>(routeId, DataAction.Insert);
            form.ShowDialog();
            this.OnClearRoute();
            this.SelectedRoute = this.Routes.SingleOrDefault(x => x.Id == routeId);          
            // Raised after the reselection. It reaches this instance's ReloadGridHandler only when
            // no route ended up selected, because the SelectedRoute setter detaches the handler
            // otherwise.
            this.ReloadGrid.RaiseEvent(this, EventArgs.Empty);
        }

        private void SetBestView(LocationCollection points)
        {

            var rect = new LocationRect();
            var location = new Location(0, 0);
            var location2 = new Location(0, 0);
            var size = new Size(0.001, 0.001);

            // location collects the largest latitude and longitude and location2 the smallest. For
            // (52.1, 4.3) and (52.0, 4.5) that gives (52.1, 4.5) and (52.0, 4.3). A point lying
            // exactly at (0, 0) is treated as not yet set.
            foreach (Location item in points)
            {
                if (location == new Location(0, 0))
                {
                    location = item;
                }
                else if (!item.IsEmpty)
                {
                    location.Latitude = Math.Max(location.Latitude, item.Latitude);
                    location.Longitude = Math.Max(location.Longitude, item.Longitude);
                }

                if (location2 == new Location(0, 0))
                {
                    location2 = item;
                }
                else if (!item.IsEmpty)
                {
                    location2.Latitude = Math.Min(location2.Latitude, item.Latitude);
                    location2.Longitude = Math.Min(location2.Longitude, item.Longitude);
                }

                // The rectangle is rebuilt after every point, so the last pass holds the full
                // bounds.
                if (!location.IsEmpty && !location2.IsEmpty)
                {
                    rect = new LocationRect(location, location2);
                    // A rectangle that reports IsEmpty, for example when the first and last points
                    // are the same, is widened to a 0.001-degree square centered on its north-west
                    // corner.
                    if (rect.IsEmpty)
                    {
                        rect = new LocationRect(new Location(rect.North + (size.Height / 2), rect.West - (size.Width / 2)), new Location(rect.North - (size.Height / 2), rect.West + (size.Width / 2)));
                    }
                }
            }

            // With no points, the rectangle stays at its default value and is passed as it is.
            this.RadMap.SetView(rect);
        }

        /// <summary>
        /// Clears the old route markPanel and pushpins.
        /// </summary>
        private void ClearPanelContainer()
        {
            this.ClearRoutePanels();
            this.OnClearRoute();
        }

        private void DrawRoute()
        {
            this.WayPoints.Clear();
            this.RouteLayer.Items.Clear();
            this.MapItems.Clear();
            Brush indicatorColor = null;
            // A route picked up two days ago is drawn gray. One picked up yesterday or later is
            // drawn green. A route without a pickup time gets no indicator color.
            var yesterday = DateTime.Today.AddDays(-1);
            if (this.SelectedRoute != null && this.SelectedRoute.ClientPickUpTime.HasValue && this.SelectedRoute.ClientPickUpTime.Value.Date < yesterday)
            {
                indicatorColor = Application.Current.Resources["LightGrayBrush"] as SolidColorBrush;
            }
            else if (this.SelectedRoute != null && this.SelectedRoute.ClientPickUpTime.HasValue)
            {
                indicatorColor = Application.Current.Resources["GreenBrush"] as SolidColorBrush;
            }

            // Without pickup coordinates, no markers are drawn and no path is requested.
            if (!this.PickupLocation.HasValue)
            {
                return;
            }

            this.WayPoints.Add(new WayPointItem(string.Empty, this.PickupLocation.Value, DropType.FullDrop, true, indicatorColor));

            if (!this.DestinationLocation.HasValue)
            {
                return;
            }

            this.WayPoints.Add(new WayPointItem(string.Empty, this.DestinationLocation.Value, DropType.FullDrop, false, indicatorColor));

            // Asks for a path only when both ends exist. mapService must already be created by
            // InitMapProviders, and the result arrives later through MapServiceMapActionFinish.
            this.mapService.FindRoute(this.PickupLocation.Value, this.DestinationLocation.Value);
        }

        /// <summary>
        /// Clears the Waypoints and the Route panels.
        /// </summary>
        private void OnClearRoute()
        {
            this.WayPoints.Clear();
            this.RouteLayer.Items.Clear();
            this.ClearRoutePanels();
            this.HistoryItems?.Clear();
            // Clearing the route last triggers the setter's side effects only when a route was
            // selected: the handler is reattached and DrawRoute runs again.
            this.SelectedRoute = null;
        }

        private TelematicsProvider GetFlags()
        {
            // Starts empty, and each checked filter ORs in its provider bit. With Styletronic and
            // IDEM checked, the result is Styletronic | IDEM. With nothing checked, it stays 0.
            TelematicsProvider result = 0;

            if (this.StyletronicChecked)
            {
                result |= TelematicsProvider.Styletronic;
            }

            if (this.TransAM)
            {
                result |= TelematicsProvider.TransAM;
            }

            if (this.CashDeskChecked)
            {
                result |= TelematicsProvider.CashDesk;
            }

            if (this.IdemChecked)
            {
                result |= TelematicsProvider.IDEM;
            }

            return result;
        }

        private void OnFilterMapCommand()
        {
            // ReceivingData acts as a reentrancy guard. A call made while a pass is queued or
            // running is dropped, not queued.
            if (this.ReceivingData)
            {
                return;
            }
            this.ReceivingData = true;
            this.OnPropertyChanged(() => this.ReceivingData);

            if (this.MapItems == null)
            {
                this.MapItems = new ObservableCollection<MapAssetItem>();
            }

            // The filtering is queued at Background priority, so it runs after pending input and
            // rendering. Because the work is only queued, this method returns before MapItems
            // changes.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                try
                {
                    var flags = this.GetFlags();
                    var mapAssetItems = MapAssetItemAction.FilterMapCommand(flags, ZoomRange, this.MapItemClickCommand, this.MapItems);

                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        // BeginInit and EndInit wrap the item swap and ResetItems, so the layer
                        // rebuilds once.
                        this.InformationLayer.BeginInit();
                        // A null result keeps the old MapItems and search list, but the layer is
                        // still reset.
                        if (mapAssetItems != null)
                        {
                            this.MapItems = new ObservableCollection<MapAssetItem>(mapAssetItems);
                            this.SeedSearchMapItems();
                        }

                        this.OnPropertyChanged(() => this.MapItems);
                        this.OnPropertyChanged(() => this.SearchMapAssetItems);
                        this.InformationLayer.ResetItems(true);
                        this.InformationLayer.EndInit();
                    }));
                }
                catch (Exception exception)
                {
                    if ((this.LastException == null) || (string.Compare(exception.GetType().Name, this.LastException.GetType().Name) == 0))
                    {
                        this.LastException = exception;

                        Application.Current.Dispatcher.Invoke(new Action(() => { MessageService.ShowErrorBox(exception); }));
                    }
                }
                finally
                {
                    // Runs whether filtering succeeded or threw, so later calls are not blocked.
                    this.ReceivingData = false;
                    this.OnPropertyChanged(() => ReceivingData);
                }
            }));

            //Clear the selected item of the current provider gets unselected
            if (this.SelectedItem != null)
            {
                var selectedItemProvider = this.SelectedItem.Provider;
                if ((!this.StyletronicChecked && selectedItemProvider == TelematicsProvider.Styletronic) ||
                    (!this.TransAM && selectedItemProvider == TelematicsProvider.TransAM) ||
                    (!this.CashDeskChecked && selectedItemProvider == TelematicsProvider.CashDesk) ||
                    (!this.IdemChecked && selectedItemProvider == TelematicsProvider.IDEM))                
                {
                    this.SelectedItem = null;
                }
            }
        }

        /// <summary>
        /// The execute method for the refresh command.
        /// </summary>
        private void RefreshCommandExecute()
        {
            // Refreshing does nothing while a route is selected. Otherwise settings are reloaded
            // and assets fetched again.
            if (this.SelectedRoute != null)
            {
                return;
            }
            this.LoadSettings();
            this.GetMapItems();
        }

        private void OnViewFilterChangeExecute(string which)
        {
            // Each case clears the other two view flags. The flag named by the argument is not set
            // here, and an unknown value clears nothing.
            switch (which)
            {
                case "All":
                    this.OpenChecked = this.UninvoiceChecked = false;
                    break;
                case "Open":
                    this.UninvoiceChecked = this.AllChecked = false;
                    break;
                case "Uninvoiced":
                    this.AllChecked = this.OpenChecked = false;
                    break;
            }

            // The asset selection is dropped before routes reload for the new view filter.
            this.SelectedItem = null;

            this.LoadViewModel();
        }

        private void OnReverseGeocodingExecute(string name)
        {
            MouseRoutedEventHandler eh = null;

            // Arms a one-shot pick: the cursor becomes a cross. The next map click runs
            // RadMap_MapMouseClick and then removes the handler and restores the arrow cursor.
            Mouse.OverrideCursor = Cursors.Cross;
            // The handler removes itself, which is why it is assigned to a variable declared
            // before the lambda.
            eh = (ps, p) =>
            {
                this.RadMap_MapMouseClick(ps, p, name);
                this.RadMap.MapMouseClick -= eh;
                Mouse.OverrideCursor = Cursors.Arrow;
            };

            this.RadMap.MapMouseClick += eh;
        }

        private void RadMap_MapMouseClick(object sender, MapMouseRoutedEventArgs e, string name)
        {
            // IsBusy is set to true here and not cleared in this class. Existing waypoints and the
            // route line are removed before geocoding.
            this.IsBusy = true;
            this.WayPoints.Clear();
            this.RouteLayer.Items.Clear();
            LocationWayTypeEnum pointType;
            // Any name containing "From" becomes the pickup. Every other name, such as "To" or
            // "Via_2", becomes the destination.
            if (name.Contains(FromPointName))
            {
                pointType = LocationWayTypeEnum.PICKUP;
            }
            else
            {
                pointType = LocationWayTypeEnum.DESTINATION;
            }

            this.mapService.ReverseGeocodeAddress(e.Location, pointType);
        }

        private void OnExpandSearchCommand()
        {
            this.IsMainContentVisible = !this.IsMainContentVisible;
        }

        private void OnEditModeCommand()
        {
            this.IsInEditMode = !this.IsInEditMode;
            // Leaving edit mode also closes the service picker.
            if (!this.IsInEditMode && this.IsSelectServiceMode)
            {
                this.IsSelectServiceMode = false;
            }

            if (this.IsInEditMode)
            {
                // Entering edit mode paints services with the NotAvailableBrush resource. Leaving
                // it refreshes services and quick-view data for the current asset.
                MapQuickViewHelper.SetServicesColor((Application.Current.Resources["NotAvailableBrush"] as Brush), this.QuickViewMapItems);
            }
            else
            {
                MapQuickViewHelper.RefreshServicesData(this.QuickViewMapItems, this.selectedItem);
                MapQuickViewHelper.RefreshQuickViewData(this.QuickViewMapItems, this.selectedItem);
            }

            // Entering edit mode widens the current width by 78. Leaving it resets the width to
            // 400 no matter what it was.
            this.MainPanelWidth = this.IsInEditMode ? this.MainPanelWidth + EditModeWidthDefaultValue : MainPanelWidthDefaultValue;
            this.CanSelectService = this.CanExecuteSelectServiceCommand;
            this.SelectServiceCommand.RaiseCanExecuteChanged();
        }

        private void OnSelectServiceCommand()
        {
            // The service picker toggles with each call, and ServicesList is rebuilt from the
            // current quick view every time. SelectedItem must be non-null.
            this.IsSelectServiceMode = !this.IsSelectServiceMode;
            this.ServicesList = new ObservableCollection<ServiceProviderItem>();
            var servicesList = new ServicesList(this.QuickViewMapItems);

            // The if chain and the switch assign the same values. A Styletronic asset excludes
            // TRANSAM services and a TransAM asset excludes STYLETRONIC services. Other providers
            // keep All, which excludes only services whose provider equals All.
            var serviceEnum = TelematicsEnumServiceEnum.All;
            if (this.SelectedItem.Provider == TelematicsProvider.Styletronic)
            {
                serviceEnum = TelematicsEnumServiceEnum.TRANSAM;
            }
            else if (this.SelectedItem.Provider == TelematicsProvider.TransAM)
            {
                serviceEnum = TelematicsEnumServiceEnum.STYLETRONIC;
            }

            switch (this.SelectedItem.Provider)
            {
                case TelematicsProvider.TransAM:
                    serviceEnum = TelematicsEnumServiceEnum.STYLETRONIC;
                    break;
                case TelematicsProvider.Styletronic:
                    serviceEnum = TelematicsEnumServiceEnum.TRANSAM;
                    break;
                default:
                    break;
            }

            // Offers only services that are not already in the quick view and that do not belong
            // to the excluded provider.
            foreach (var item in servicesList.Services.Values.SelectMany(serviceProviders => serviceProviders.Where(x => !x.QuickViewItem.IsSelectedInQuickView && !(x.QuickViewItem.ServiceProvider == serviceEnum))))            
            {
                this.ServicesList.Add(item);
            }

            this.OnPropertyChanged(() => this.HasAvailableServicesToSelect);
        }

        private void OnSelectServiceForProviderCommand(string providerName)
        {
            // A blank provider name leaves the picker and flags unchanged.
            if (string.IsNullOrWhiteSpace(providerName))
            {
                return;
            }

            this.IsSelectServiceMode = !this.IsSelectServiceMode;
            // Makes SelectServiceEventHandler add the next chosen service to this provider's panel
            // instead of the quick view.
            this.isSelectServiceForProvider = true;
            this.ServicesList = new ObservableCollection<ServiceProviderItem>();
            var servicesList = new ServicesList(this.QuickViewMapItems);

            // Matches the enum member name of each service's provider against providerName, with
            // case-sensitive ordinal equality. Services already in a provider panel are skipped.
            foreach (var item in servicesList.Services.Values.SelectMany(serviceProviders => serviceProviders.Where(x => !x.IsSelectedInServiceProvider && Enum.GetName(x.QuickViewItem.ServiceProvider.GetType(), x.QuickViewItem.ServiceProvider).Equals(providerName)).ToList()))
            {
                this.ServicesList.Add(item);
            }

            this.OnPropertyChanged(() => this.HasAvailableServicesToSelect);
        }

        private void SelectServiceEventHandler(object sender, SelectServiceEventArgs e)
        {
            this.IsSelectServiceMode = e.SelectServiceMode;
            // A null SelectedService only updates the mode, for example when the picker closes
            // without a choice.
            if (e.SelectedService != null)
            {
                if (this.isSelectServiceForProvider)
                {
                    var serviceProvider = e.SelectedService.QuickViewItem.ServiceProvider;
                    var serviceProviderName = Enum.GetName(serviceProvider.GetType(), serviceProvider);
                    // The provider panel is found by name. If none matches, the service is not
                    // added, but the flag below is still reset.
                    var serviceProviderToUpdate = this.QuickViewMapItems.ServiceProviderItems.FirstOrDefault(x => x.ServiceProviderName.Equals(serviceProviderName));
                    if (serviceProviderToUpdate != null)
                    {
                        e.SelectedService.IsSelectedInServiceProvider = true;
                        e.SelectedService.QuickViewItem.IsVisible = true;
                        serviceProviderToUpdate.ServicesList.Add(e.SelectedService);
                        serviceProviderToUpdate.UpdateVisibility();
                    }

                    this.isSelectServiceForProvider = false;
                }
                else
                {
                    // In quick-view mode, the service is marked as selected and visible and then
                    // appended to the quick-view list.
                    e.SelectedService.QuickViewItem.IsSelectedInQuickView = true;
                    e.SelectedService.QuickViewItem.IsVisible = true;
                    this.QuickViewMapItems.QuickViewItemsList.Add(e.SelectedService.QuickViewItem);
                }
            }

            this.OnPropertyChanged(() => this.IsSelectServiceMode);
            // Adding a service can reach the limit of five, so the select-service button
            // re-evaluates.
            this.CanSelectService = this.CanExecuteSelectServiceCommand;
            this.SelectServiceCommand.RaiseCanExecuteChanged();
        }

        private void SelectMapItemEventHandler(object sender, SelectMapItemEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(e.SearchText))
            {
                return;
            }

            // The first asset whose plate, VIN or code equals the search text, ignoring case,
            // wins. PlateNo, VIN and Code must be non-null, because Equals is called on each of
            // them.
            var assetToSelect = this.MapItems.FirstOrDefault(x => x.PlateNo.Equals(e.SearchText, StringComparison.OrdinalIgnoreCase) || x.VIN.Equals(e.SearchText, StringComparison.OrdinalIgnoreCase) || x.Code.Equals(e.SearchText, StringComparison.OrdinalIgnoreCase));
            if (assetToSelect == null)
            {
                return;
            }

            assetToSelect.IsSelected = true;
            this.SelectedItem = assetToSelect;
            // Centers on the asset at zoom 17. ReloadGridHandler, invoked next, captures this
            // center and zoom and restores them after reloading routes.
            this.RadMap.Center = this.SelectedItem.Location;
            this.RadMap.ZoomLevel = SelectMapItemOnSearchZoomLevel;
            this.EventHandler.Invoke(this, EventArgs.Empty);
        }

        private void CanSelectServiceEventHandler(object sender, EventArgs e)
        {        
            this.CanSelectService = this.CanExecuteSelectServiceCommand;
            this.SelectServiceCommand.RaiseCanExecuteChanged();
        }

        private void RemoveServiceEventHandler(object sender, RemoveServiceEventArgs e)
        {
            // Both the service name and the provider name are needed. A blank one leaves every
            // panel unchanged.
            if (string.IsNullOrWhiteSpace(e.ServiceToRemove) || string.IsNullOrWhiteSpace(e.ServiceProviderName))
            {
                return;
            }

            var serviceProviderToRemove = this.QuickViewMapItems.ServiceProviderItems.FirstOrDefault(x => x.ServiceProviderName.Equals(e.ServiceProviderName));
            if (serviceProviderToRemove == null)
            {
                return;
            }

            // Removes only the first service with a matching name. The loop stops right after the
            // removal, because enumerating a standard .NET collection that was changed during
            // foreach throws.
            foreach (var serviceItem in serviceProviderToRemove.ServicesList)
            {
                if (serviceItem.ServiceName.Equals(e.ServiceToRemove))
                {
                    serviceProviderToRemove.ServicesList.Remove(serviceItem);
                    break;
                }
            }

            serviceProviderToRemove.UpdateVisibility();
        }

        private void OnMapItemClickCommand(MapAssetItem data)
        {
            // The item's IsSelected value decides the outcome. An item not marked selected clears
            // every selection. A marked item becomes SelectedItem, and all other items are
            // unmarked.
            if (!data.IsSelected)
            {
                this.ClearMapSelection();
                return;
            }

            this.SelectedItem = data;
            this.ClearPopUps(data);
        }

        /// <summary>
        /// Gets the history when the history button is pressed.
        /// </summary>
        /// <param name="device">The current device.</param>
        private void OnGetHistoryCommandCommand(MapAssetItem device)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                // True when the button currently reads Clear History, so this call removes the
                // trail. Otherwise it fetches and shows one.
                var clearHistory = string.Compare(this.clearHistoryLabel, this.BtnHistoryText, true) == 0;
                int keepDays = 5;

                // The keep-days value is parsed from the Setup string. "7" gives a seven-day
                // window ending now, while null or non-numeric text gives 5.
                if (!int.TryParse(this.FullDataKeepDays, out keepDays))
                {
                    keepDays = 5;
                }

                if (!clearHistory)
                {
                    var dateTo = DateTime.Now;

                    var currentProvider = device.Provider;
                    var dbName = new WellaVoDbContext().GetDatabaseName();
                    // Fetches history for the window, plate, gateway, provider, device data and
                    // database name. The points are then thinned for the current zoom before lines
                    // are built from them.
                    var historyItems = this.HistoryProvider.GetHistory(dateTo.AddDays(-keepDays), dateTo, device.PlateNo, device.Data.GatewayId, currentProvider, device.Data, dbName);
                    this.FilterHistoryItemsByZoomLevel(historyItems, this.RadMap.ZoomLevel);

                    if (historyItems != null)
                    {
                        this.HistoryLine(historyItems);
                        this.HistoryItems = new ObservableCollection<HistoryItem>(historyItems);
                    }

                    this.OnPropertyChanged(() => this.HistoryItems);
                    // clearHistory is false in this branch, so the button always switches to Clear
                    // History here, and the device and cluster generator enter history mode.
                    this.BtnHistoryText = clearHistory ? this.historyLabel : this.clearHistoryLabel;
                    device.IsInHistoryMode = !clearHistory;
                    this.CustomClusterGenerator.IsInHistoryMode = !clearHistory;
                }
                else
                {
                    if (this.HistoryLines != null)
                    {
                        this.HistoryLines.Clear();
                    }

                    if (this.HistoryItems != null)
                    {
                        this.HistoryItems.Clear();
                    }

                    // clearHistory is true in this branch, so the button returns to History, and
                    // the device and cluster generator leave history mode.
                    this.BtnHistoryText = clearHistory ? this.historyLabel : this.clearHistoryLabel;
                    device.IsInHistoryMode = !clearHistory;
                    this.CustomClusterGenerator.IsInHistoryMode = !clearHistory;
                }

                // Runs after the button text has flipped, so HideShowMapItems sees the new state.
                // The layer reset then redraws the assets.
                this.HideShowMapItems(device);           
                this.InformationLayer.ResetItems(true);
            }
            catch (Exception exception)
            {
                MessageService.ShowErrorBox(exception);
            }
            finally
            {
                // Restores the default cursor even when fetching or drawing threw.
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// This method hides all map items except for the currently selected item, gathering the history of which is requested. It shows all map items, when the history is cleared.
        /// This method assumes that the device (MapAssetItem) hidden is part of the MapItems.
        /// </summary>
        /// <param name="device">The device whose history is shown.</param>
        private void HideShowMapItems(MapAssetItem device)
        {
            var clearHistory = string.Compare(this.clearHistoryLabel, this.BtnHistoryText, true) == 0;

            foreach (var item in this.MapItems)
            {
                // While the trail is shown, assets with a different non-null PlateNumberId are
                // hidden. Assets without a PlateNumberId stay visible.
                if ((item.PlateNumberId != null && item.PlateNumberId != device.PlateNumberId) && clearHistory)
                {
                    item.IsVisible = false;
                }
                else
                {
                    item.IsVisible = true;
                }
            }
        }

        private void SwitchToViewMode()
        {
            // Called whenever the asset selection changes between assets or to none. It resets
            // edit mode, the service picker and the panel width together.
            this.IsInEditMode = false;
            this.IsSelectServiceMode = false;
            this.MainPanelWidth = MainPanelWidthDefaultValue;
        }

        private void LoadGridData()
        {
            using (var context = new WellaVoDbContext())
            {
                // With PeriodChecked true, routes whose pickup time falls in the date range are
                // loaded for the chosen view: Open keeps routes without an end time, All keeps
                // every route, and Uninvoiced keeps routes without an invoice. With PeriodChecked
                // false or null, SearchLambdaExpression is used when set, and otherwise Routes
                // stays unchanged.
                if (this.PeriodChecked.HasValue)
                {
                    if (this.PeriodChecked.Value)
                    {
                        if (this.OpenChecked)
                        {
                            // The Include calls load the invoice, services, client and plate, so
                            // those related rows are already present when the context is disposed
                            // at the end of this method.
                            context.Route
                                    .Include(x => x.Invoice)
                                    .Include(x => x.RouteServiceLink.Select(z => z.Service))
                                    .Include(x => x.Client)
                                    .Include(x => x.NumberPlate)
                                    .Where(x => x.ClientPickUpTime >= this.StartDate && x.ClientPickUpTime <= this.endDate && x.RouteEndTime == null)
                                    .Load();
                        }
                        else if (this.AllChecked)
                        {
                            context.Route
                                    .Include(x => x.Invoice)
                                    .Include(x => x.RouteServiceLink.Select(z => z.Service))
                                    .Include(x => x.Client)
                                    .Include(x => x.NumberPlate)
                                    .Where(x => x.ClientPickUpTime >= this.StartDate && x.ClientPickUpTime <= this.endDate)
                                    .Load();
                        }
                        else if (this.UninvoiceChecked)
                        {
                            context.Route
                                    .Include(x => x.Invoice)
                                    .Include(x => x.RouteServiceLink.Select(z => z.Service))
                                    .Include(x => x.Client)
                                    .Include(x => x.NumberPlate)
                                    .Where(x => x.ClientPickUpTime >= this.StartDate && x.ClientPickUpTime <= this.endDate && x.InvoiceId == null)
                                    .Load();
                        }
                        else
                        {
                            this.Routes = new ObservableCollection<Route>();
                        }

                        // Copies whatever the query loaded into the context. When none of the
                        // three views was chosen, nothing was loaded and Routes ends up empty.
                        this.Routes = new ObservableCollection<Route>(context.Route.Local);
                    }
                    else if (this.SearchLambdaExpression != null)
                    {
                        // SearchLambdaExpression must be an Expression<Func<Route, bool>>. The
                        // as-cast otherwise passes null to Where.
                        context.Route
                            .Include(x => x.Invoice)
                            .Include(x => x.RouteServiceLink.Select(z => z.Service))
                            .Include(x => x.Client)
                            .Include(x => x.NumberPlate)
                            .Where(this.SearchLambdaExpression as Expression<Func<Route, bool>>)
                            .Load();
                        this.Routes = new ObservableCollection<Route>(context.Route.Local);
                    }
                }
                else if (this.SearchLambdaExpression != null)
                {
                    context.Route
                        .Include(x => x.Invoice)
                        .Include(x => x.RouteServiceLink.Select(z => z.Service))
                        .Include(x => x.Client)
                        .Include(x => x.NumberPlate)
                        .Where(this.SearchLambdaExpression as Expression<Func<Route, bool>>)
                        .Load();
                    this.Routes = new ObservableCollection<Route>(context.Route.Local);
                }

                if (this.mapProvider == null)
                {
                    // Fetched only while the field is null. SingleOrDefault throws if more than
                    // one Setup row has this name, ignoring case.
                    this.mapProvider = context.Setup.SingleOrDefault(x => string.Compare(x.Name, "Map.Services.Provider", true) == 0);
                }

                // Null when no Setup row exists. The tooltip then shows "5", which matches the
                // fallback in OnGetHistoryCommandCommand.
                this.FullDataKeepDays = context.Setup.SingleOrDefault(x => string.Compare(x.Name, "TelematicsData.FullDataKeepDays", true) == 0)?.Value;
                this.HistoryButtonTooltip = string.Format("WellaVo.Resources:Strings:HistoryDays".GetLocalizedValue<string>(), this.FullDataKeepDays ?? 5.ToString());

                this.CurrencyCode = context.GetMasterCompanyCurrency().Code;
            }
        }

        private void LoadMapData()
        {
            // Once this has run, LoadViewModel skips LoadMapData.
            if (!this.FirstTime)
            {
                this.FirstTime = true;
            }

            // The quick-view panel is refreshed only while an asset is shown and edit mode is off.
            if (!this.IsInEditMode && this.SelectedItem != null)
            {
                MapQuickViewHelper.RefreshServicesData(this.QuickViewMapItems, this.selectedItem);
                MapQuickViewHelper.RefreshQuickViewData(this.QuickViewMapItems, this.selectedItem);
            }

            this.SeedSearchMapItems();
        }

        private void OnMapZoomingFinishedCommand()
        {
            // Works only while a trail is shown, which is when the button reads Clear History.
            if (String.Compare(this.clearHistoryLabel, this.BtnHistoryText, true) != 0)
            {
                return;
            }

            // The zoom is read now and passed into the queued work, so thinning uses the level at
            // which zooming finished.
            var zoomLevel = this.RadMap.ZoomLevel;
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
            {
                this.FilterHistoryItemsByZoomLevel(this.HistoryItems, zoomLevel);
                this.OnPropertyChanged(() => this.HistoryItems);
            }));
        }

        private void FilterHistoryItemsByZoomLevel(IList<HistoryItem> historyItems, int zoomLevel)
        {
            if (historyItems == null)
            {
                return;
            }

            // Lists of 100 points or fewer keep their visibility untouched.
            int everyOneItem = 100; // default, no zoom = every 100 item is visible
            if (historyItems.Count <= everyOneItem)
            {
                return;
            }

            // We display every n item depending on Zoom Level
            if (zoomLevel >= 6 && zoomLevel <= 8)
            {
                everyOneItem = 75;
            }

            if (zoomLevel >= 9 && zoomLevel <= 10)
            {
                everyOneItem = 50;
            }

            if (zoomLevel >= 11 && zoomLevel <= 12)
            {
                everyOneItem = 25;
            }

            if (zoomLevel >= 13 && zoomLevel <= 16)
            {
                everyOneItem = 15;
            }

            if (zoomLevel > 16)
            {
                everyOneItem = 0; // every item
            }

            var count = 1;
            // The first and last points always show. For 200 points at zoom 12, the visible
            // indexes are 0, 24, 49, 74, 99, 124, 149, 174 and 199. Zoom above 16 shows every
            // point.
            for (var i = 0; i < historyItems.Count; i++)
            {
                historyItems[i].IsVisible = true;
                if (i == 0 || i == (historyItems.Count - 1) || everyOneItem == 0)
                {
                    count++;
                    continue;
                }

                // count reaches the spacing once per cycle. That point is shown and the counter
                // restarts at 1.
                if (count >= everyOneItem)
                {
                    count = 1;
                }
                else
                {
                    count++;
                    historyItems[i].IsVisible = false;
                }
            }
        }

        private void HistoryLine(IList<HistoryItem> historyItems)
        {
            if (this.HistoryLines == null)
            {
                this.HistoryLines = new ObservableCollection<PolylineData>();
            }
            else
            {
                this.HistoryLines.Clear();
            }

            // Lines are split into chunks, and each chunk repeats the previous chunk's last point.
            // For 1200 points, the chunks are 0 to 500, 500 to 1000 and 1000 to 1199.
            int count = 0;
            var newPolyLineData = this.GetNewPolyLineData();
            for (int i = 0; i < historyItems.Count; i++)
            {
                newPolyLineData.Points.Add(historyItems[i].Location);
                if (count == 500)
                {
                    this.HistoryLines.Add(newPolyLineData);
                    newPolyLineData = this.GetNewPolyLineData();
                    newPolyLineData.Points.Add(historyItems[i].Location);
                    count = 0;
                }

                count++;
            }

            // The tail chunk is added only when it holds at least two points. A history with a
            // single point therefore draws no line.
            if (newPolyLineData.Points.Count > 1)
            {
                this.HistoryLines.Add(newPolyLineData);
            }
        }

        #endregion
    }
}
