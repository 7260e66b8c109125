/*
 * Backs a route entry form. The user finds pickup and destination addresses through an
 * autocomplete search provider, and the form resolves them to coordinates, asks a map service for
 * the route between them, and turns the returned distance and duration into service-line
 * quantities and a total price. Address edits and selections write coordinates onto the edited
 * Route, and rebuilding the WayPoints collection starts a route request; the map service's finish
 * event then writes distance and duration back, updates quantities and totals, and clears IsBusy.
 * InitModel must run first, since it picks the providers, loads the price list, clients and
 * vehicles, and creates or loads the Route with its lines. Saving takes a lock row in the
 * database, copies the line view models onto stored lines and, on success, publishes a close
 * request for the form.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.PubSubEvents;
using Microsoft.Practices.ServiceLocation;
using WellaVo.Data.Models;
using WellaVo.Data.NumberSeries;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Telerik.Windows.Controls.Map;
using WellaVo.Infrastructure;
using Telerik.Windows.Controls;
using WPFLocalizeExtension.Extensions;
using System.Data.Entity;
using Omu.ValueInjecter;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using Category = WellaVo.Data.Models.Category;

namespace WellaVo.Fleet
{
    /// <summary>
    /// Exported with NonShared creation, so each import through the composition container gets its
    /// own instance, with its own edited route, lines and provider subscriptions.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export]
    public class RouteFormViewModel : GridModel<Route, RouteServiceLink, RouteServiceLinkVM>
    {
        #region Fields

        /// <summary>
        /// Serves both as the Name expected of the pickup autocomplete control and as the label of
        /// the pickup way point; SelectAddress and OnSearchTextChanged compare sender names with
        /// it.
        /// </summary>
        private const string FromName = "From";

        /// <summary>
        /// Same role as FromName, for the destination control and the destination way point.
        /// </summary>
        private const string ToName = "To";
        /// <summary>
        /// Travel time from the last route result. It is null until a route arrives and after
        /// Clear; FormatTimeSpan and SetQuantity read it.
        /// </summary>
        private TimeSpan? duration;
        private string pickupAddressText;
        private string destinationAddressText;
        private bool hasAddressChanged;
        private bool routeCalculated;
        /// <summary>
        /// Set by SaveChanges when another save already holds the lock row, and read by
        /// OnSaveExecute right afterwards to decide whether the form may close.
        /// </summary>
        private bool lockHeldElsewhere;
        private bool canExecuteCalculateRoute;
        private bool isBusy;
        /// <summary>
        /// Holds only the last value given to the DispacherTotalPrice setter, for its change check;
        /// the getter reads the Route instead.
        /// </summary>
        private decimal dispacherTotalPrice;
        private decimal driverTotalPrice;
        private SearchAddressProviderBase searchAddressProviderBase;
        private MapAction mapService;
        private ObservableCollection<WayPointItem> wayPoints;

        /// <summary>
        /// Loaded in InitModel; SetQuantity compares a measure unit's category id against this and
        /// categoryTime, so SetQuantity depends on InitModel having run.
        /// </summary>
        private Category categoryDistance;

        private Category categoryTime;

        private DelegateCommand<RadAutoCompleteBox> locationSelectionChangedCommand;

        private DelegateCommand clearCommand;

        private DelegateCommand findRouteCommand;

        /// <summary>
        /// Place-detail lookup. It is initialized near the end of InitModel and is called only when
        /// the configured provider is google.
        /// </summary>
        private GoogleDetailApi googleDetailApi;

        private DelegateCommand<RadAutoCompleteBox> searchTextChagedCommand;

        private bool hasPopupShowed;

        private ObservableCollection<VehicleDetail> vehicles;

        private ObservableCollection<CompanyDetail> clients;

        private ObservableCollection<ItemPriceListDetail> routeServices;

        private Currency currency;

        private ItemPriceListDetail dayFare;

        private ItemPriceListDetail nightFare;
        #endregion Fields

        #region Constructors

        /// <summary>
        /// Find Route is enabled only while CanExecuteCalculateRoute is true, and Save only while
        /// IsBusy is false.
        /// </summary>
        public RouteFormViewModel()
        {
            wayPoints = new ObservableCollection<WayPointItem>();
            googleDetailApi = new GoogleDetailApi();
            RouteServiceLinkList = new ObservableCollection<RouteServiceLinkVM>();

            FindRouteCommand = new DelegateCommand(OnFindRouteExecute, () => CanExecuteCalculateRoute);
            ClearCommand = new DelegateCommand(OnClearExecute);
            SaveCommand = new DelegateCommand(OnSaveExecute, () => !IsBusy);
            LocationSelectionChangedCommand = new DelegateCommand<RadAutoCompleteBox>(OnLocationSelectionChanged);
            SearchTextChangedCommand = new DelegateCommand<RadAutoCompleteBox>(OnSearchTextChanged);
            // The handler is attached to the collection created here, so each rebuild by
            // CollectWayPoint can start a route request once both points are present.
            wayPoints.CollectionChanged += WayPoints_CollectionChanged;
        }

        #endregion Constructors

        #region Properties

        public DelegateCommand<RadAutoCompleteBox> LocationSelectionChangedCommand
        {
            get => locationSelectionChangedCommand;
            set
            {
                if (object.Equals(locationSelectionChangedCommand, value))
                {
                    return;
                }

                locationSelectionChangedCommand = value;
                OnPropertyChanged(nameof(LocationSelectionChangedCommand));
            }
        }

        public DelegateCommand ClearCommand
        {
            get => clearCommand;
            set
            {
                if (object.Equals(clearCommand, value))
                {
                    return;
                }

                clearCommand = value;
                OnPropertyChanged(nameof(ClearCommand));
            }
        }

        public DelegateCommand FindRouteCommand
        {
            get => findRouteCommand;
            set
            {
                if (object.Equals(findRouteCommand, value))
                {
                    return;
                }

                findRouteCommand = value;
                OnPropertyChanged(nameof(FindRouteCommand));
            }
        }

        public DelegateCommand<RadAutoCompleteBox> SearchTextChangedCommand
        {
            get => searchTextChagedCommand;
            set
            {
                if (object.Equals(searchTextChagedCommand, value))
                {
                    return;
                }

                searchTextChagedCommand = value;
                OnPropertyChanged(nameof(SearchTextChangedCommand));
            }
        }

        private ObservableCollection<ApiAddress> addresses;

        public ObservableCollection<ApiAddress> Addresses
        {
            get => addresses;
            set
            {
                if (object.Equals(addresses, value))
                {
                    return;
                }

                addresses = value;
                OnPropertyChanged(nameof(Addresses));
            }
        }

        private ObservableCollection<RouteServiceLinkVM> routeServiceLink;

        public ObservableCollection<RouteServiceLinkVM> RouteServiceLinkList
        {
            get => routeServiceLink;
            set
            {
                if (object.Equals(routeServiceLink, value))
                {
                    return;
                }

                routeServiceLink = value;
                OnPropertyChanged(nameof(RouteServiceLinkList));
            }
        }

        private RouteServiceLink selectedItem;

        public RouteServiceLink RouteServiceLink
        {
            get => selectedItem;
            set
            {
                if (object.Equals(selectedItem, value))
                {
                    return;
                }

                selectedItem = value;
                OnPropertyChanged(nameof(RouteServiceLink));
            }
        }

        private RouteGridControler gridControler;

        public RouteGridControler RouteGridControler
        {
            get => gridControler;
            set
            {
                if (object.Equals(gridControler, value))
                {
                    return;
                }

                gridControler = value;
                OnPropertyChanged(nameof(RouteGridControler));
            }
        }

        /// <summary>
        /// Formats the route distance with two decimals, for example 12.3456 becomes "12.35 km";
        /// with no route or no distance the label is empty.
        /// </summary>
        public string Distance => EditObject?.Distance is null ? string.Empty : $"{EditObject.Distance:f2} km";

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets a value to indicate something is busy
        /// (e.g., during a route-find operation).
        /// </summary>
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                if (isBusy == value)
                {
                    return;
                }

                // Save's can-execute reads IsBusy, so raising the change here disables Save while
                // a route request runs and enables it again when the map service finishes.
                SetProperty(ref isBusy, value);
                ((DelegateCommand)SaveCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether can execute calculate route.
        /// </summary>
        public bool CanExecuteCalculateRoute
        {
            get => canExecuteCalculateRoute;
            set
            {
                if (canExecuteCalculateRoute == value)
                {
                    return;
                }

                SetProperty(ref canExecuteCalculateRoute, value);
                // FindRouteCommand uses this flag as its can-execute predicate, so it has to be
                // told to query it again.
                FindRouteCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether has address changed.
        /// </summary>
        public bool HasAddressChanged
        {
            get => hasAddressChanged;
            set
            {
                if (hasAddressChanged == value)
                {
                    return;
                }

                SetProperty(ref hasAddressChanged, value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether says has the PopUp List of Addresses showed up.
        /// </summary>
        public bool HasPopupShowed
        {
            get => hasPopupShowed;
            set
            {
                if (hasPopupShowed == value)
                {
                    return;
                }

                hasPopupShowed = value;
                OnPropertyChanged(nameof(HasPopupShowed));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether gets or sets a value to indicate whether the
        /// route has been calculated.
        /// </summary>
        public bool RouteCalculated
        {
            get => routeCalculated;
            set
            {
                if (routeCalculated == value)
                {
                    return;
                }

                SetProperty(ref routeCalculated, value);
                ((DelegateCommand)SaveCommand).RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Show the format message text in the address input.
        /// </summary>
        public string AddressHint
        {
            get => LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:ToolTipRouteAddressFormat");
        }

        /// <summary>
        /// Gets or sets the way points to be shown on the map, and into which to route.
        /// </summary>
        public ObservableCollection<WayPointItem> WayPoints
        {
            get => wayPoints;
            set
            {
                if (Equals(wayPoints, value))
                {
                    return;
                }

                SetProperty(ref wayPoints, value);
            }
        }

        /// <summary>
        /// Gets the label representing the duration.
        /// </summary>
        public string DurationLabel
        {
            // Rebuilt on every read from the duration field; code that changes duration raises
            // DurationLabel by hand.
            get => FormatTimeSpan();
        }

        /// <summary>
        /// Gets or sets the dispatcher total price.
        /// </summary>
        public decimal DispacherTotalPrice
        {
            // The getter reads the Route, so a total written straight onto EditObject shows up
            // here once a change notification is raised.
            get => EditObject.DispacherTotalPrice;
            set
            {
                if (EqualityComparer<decimal>.Default.Equals(dispacherTotalPrice, value))
                {
                    return;
                }

                SetProperty(ref dispacherTotalPrice, value);
                EditObject.DispacherTotalPrice = dispacherTotalPrice;

                // With exactly one line that already has a quantity, the quantity is recomputed so
                // that quantity times sell price matches the typed total: a total of 50 and a sell
                // price of 12 give 4.1666…, stored as 4.167. With several lines or a zero
                // quantity, only the Route total changes.
                if (RouteServiceLinkList.Count == 1 && RouteServiceLinkList[0].Quantity > 0)
                {
                    RouteServiceLinkList[0].Quantity = Math.Round(DispacherTotalPrice / RouteServiceLinkList[0].SellPrice, 3, MidpointRounding.AwayFromZero);
                }
            }
        }

        /// <summary>
        /// Gets or sets the driver total price.
        /// </summary>
        public decimal DriverTotalPrice
        {
            get => EditObject.DriverTotalPrice;
            set
            {
                if (EqualityComparer<decimal>.Default.Equals(driverTotalPrice, value))
                {
                    return;
                }

                SetProperty(ref driverTotalPrice, value);
                EditObject.DriverTotalPrice = driverTotalPrice;
            }
        }

        public ObservableCollection<VehicleDetail> Vehicles
        {
            get => vehicles;
            set
            {
                if (object.Equals(vehicles, value))
                {
                    return;
                }

                vehicles = value;
                OnPropertyChanged(nameof(Vehicles));
            }
        }

        public ObservableCollection<CompanyDetail> Clients
        {
            get => clients;
            set
            {
                if (object.Equals(clients, value))
                {
                    return;
                }

                clients = value;
                OnPropertyChanged(nameof(Clients));
            }
        }


        public ObservableCollection<ItemPriceListDetail> RouteServices
        {
            get => routeServices;
            set
            {
                if (object.Equals(routeServices, value))
                {
                    return;
                }

                routeServices = value;
                OnPropertyChanged(nameof(RouteServices));
            }
        }

        public Currency Currency
        {
            get => currency;
            set
            {
                if (Equals(currency, value))
                {
                    return;
                }

                currency = value;
                OnPropertyChanged(nameof(Currency));
            }
        }

        public string PickupAddressText
        {
            get => pickupAddressText;
            set
            {
                if (string.Equals(pickupAddressText, value, StringComparison.Ordinal))
                {
                    return;
                }
                // Marks the address as changed and the popup as shown, and re-evaluates Find Route
                // availability from the coordinates as they stand, before the new text is stored.
                SetPopupPropertyToTrue();
                CanExecuteCalcRoute();
                SetProperty(ref pickupAddressText, value);
                // Emptying the text drops the Route's pickup coordinates, so FromLocation falls
                // back to PickupAddress. The way points are then rebuilt, which removes the pickup
                // point unless PickupAddress still has coordinates.
                if (string.IsNullOrEmpty(value))
                {
                    EditObject.PickupLatitude = EditObject.PickupLongitude = null;
                }
                EditObject.PickupAddressText = value;
                if (string.IsNullOrEmpty(value))
                {
                    CollectWayPoint();
                }
            }
        }

        public string DestinationAddressText
        {
            get => destinationAddressText;
            set
            {
                if (string.Equals(destinationAddressText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetPopupPropertyToTrue();
                CanExecuteCalcRoute();
                SetProperty(ref destinationAddressText, value);
                // Mirrors the pickup setter: empty text drops the destination coordinates and
                // rebuilds the way points.
                if (string.IsNullOrEmpty(value))
                {
                    EditObject.DestinationLatitude = EditObject.DestinationLongitude = null;
                }

                EditObject.DestinationAddressText = value;
                if (string.IsNullOrEmpty(value))
                {
                    CollectWayPoint();
                }
            }
        }

        public ItemPriceListDetail DayFare
        {
            get => dayFare;
            set
            {
                if (Equals(dayFare, value))
                {
                    return;
                }

                dayFare = value;
                OnPropertyChanged(nameof(DayFare));
            }
        }

        public ItemPriceListDetail NightFare
        {
            get => nightFare;
            set
            {
                if (Equals(nightFare, value))
                {
                    return;
                }

                nightFare = value;
                OnPropertyChanged(nameof(NightFare));
            }
        }

        private ApiAddress pickupAddress;
        private ApiAddress destinationAddress;

        public ApiAddress PickupAddress
        {
            get => pickupAddress;
            set
            {
                if (Equals(pickupAddress, value))
                {
                    return;
                }

                pickupAddress = value;
                // FromLocation is derived from PickupAddress, so a change is raised for it by name
                // as well.
                OnPropertyChanged(@"FromLocation");
                OnPropertyChanged(nameof(PickupAddress));
            }
        }

        public ApiAddress DestinationAddress
        {
            get => destinationAddress;
            set
            {
                if (Equals(destinationAddress, value))
                {
                    return;
                }

                destinationAddress = value;
                // ToLocation is derived from DestinationAddress, so its change is raised by name
                // too.
                OnPropertyChanged(@"ToLocation");
                OnPropertyChanged(nameof(DestinationAddress));
            }
        }

        public bool DispacherTotalPriceReadonly
        {
            // Read-only when the route has more than one line, since the setter only rescales a
            // single line, or when the route has an end time; false while no route is loaded.
            get => EditObject is null ? false : EditObject.RouteServiceLink.Count > 1 || EditObject.RouteEndTime.HasValue;
        }

        /// <summary>
        /// If the route has pickup coordinates, use them, otherwise use the coordinates of the
        /// selected pickup address
        /// </summary>
        private Location? FromLocation
        {
            // Coordinates stored on the Route take precedence over the selected PickupAddress, so
            // a loaded route keeps its saved point even when no address has been picked in this
            // session.
            get
            {
                if (EditObject != null)
                {
                    if (EditObject.PickupLatitude.HasValue && EditObject.PickupLongitude.HasValue)
                    {
                        return new Location(EditObject.PickupLatitude.Value, EditObject.PickupLongitude.Value);
                    }
                }

                if (PickupAddress != null)
                {
                    if (PickupAddress.Latitude.HasValue && PickupAddress.Longitude.HasValue)
                    {
                        return new Location(PickupAddress.Latitude.Value, PickupAddress.Longitude.Value);
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// If the route has destination coordinates, use them, otherwise use the coordinates of
        /// the selected destination address
        /// </summary>
        private Location? ToLocation
        {
            // Same precedence as FromLocation: the Route's destination coordinates first, then
            // DestinationAddress, otherwise null.
            get
            {
                if (EditObject != null)
                {
                    if (EditObject.DestinationLatitude.HasValue && EditObject.DestinationLongitude.HasValue)
                    {
                        return new Location(EditObject.DestinationLatitude.Value, EditObject.DestinationLongitude.Value);
                    }
                }

                if (DestinationAddress != null)
                {
                    if (DestinationAddress.Latitude.HasValue && DestinationAddress.Longitude.HasValue)
                    {
                        return new Location(DestinationAddress.Latitude.Value, DestinationAddress.Longitude.Value);
                    }
                }

                return null;
            }
        }
        #endregion Properties

        #region Methods

        public override void InitModel()
        {
            // Both categories are read later by SetQuantity to decide whether a line's unit
            // measures time or distance.
            categoryTime = CategoryEnums.GetCategory(CategoryTypeEnum.RouteDetail, (int)CategoryTypeEnumRouteDetail.Time);

            categoryDistance = CategoryEnums.GetCategory(CategoryTypeEnum.RouteDetail, (int)CategoryTypeEnumRouteDetail.Distance);

            InitMapProviders();

            // The price list has to be loaded before a new route is built, because
            // InitRouteServiceLink picks DayFare or NightFare and each line view model receives
            // RouteServices.
            LoadRouteServices();

            LoadData();

            if (DataAction == DataAction.New)
            {
                // A new route starts with the pickup time set to now and an empty stored line
                // collection.
                EditObject = new Route { ClientPickUpTime = DateTime.Now, RouteServiceLink = new ObservableCollection<RouteServiceLink>() };
                // Fetched here with both flags false; StoreRoute fetches the number again with
                // both flags true and overwrites this one when the new route is added.
                EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(false, false, DbContext, "RouteNo");
                var routeServiceLink = new RouteServiceLink
                {
                    Route = EditObject,
                    
                };
                // The first grid line is a view model filled from a blank link pointing at the new
                // route. Its VAT rate starts at 0, and its price-list service is then chosen by
                // time of day.
                var routeServiceLinkVM = new RouteServiceLinkVM(DbContext);
                routeServiceLinkVM.RouteServices = RouteServices;
                routeServiceLinkVM.InjectFrom(routeServiceLink);
                routeServiceLinkVM.VatRateValue = 0;
                RouteServiceLinkList.Add(routeServiceLinkVM);
                InitRouteServiceLink();
            }
            else if (DataAction != DataAction.New)
            {
                // Loads the route by EditObjectId. When parameters are passed, the first one is
                // cast to a Route and its Id replaces that lookup; Single throws if no route has
                // that Id.
                EditObject = DbContext.Route.SingleOrDefault(x => x.Id == EditObjectId);
                if (Parameters != null && Parameters.Length != 0)
                {
                    int? routeId = ((Route)Parameters[0]).Id;
                    if (routeId != null)
                    {
                        EditObject = DbContext.Route.Single(x => x.Id == routeId);
                    }
                }

                // Setting the texts copies them back onto the Route. They rebuild way points only
                // when empty, so the coordinates loaded with the route stay as they are.
                DestinationAddressText = EditObject.DestinationAddressText;
                PickupAddressText = EditObject.PickupAddressText;
                // Stored lines are read in Id order and wrapped into view models for the grid.
                var routeLines = new ObservableCollection<RouteServiceLink>(DbContext.RouteServiceLink.Where(x => x.RouteId == EditObject.Id).OrderBy(x => x.Id));
                FillLines(routeLines);
            }

            googleDetailApi.Initialize();
            // Requests a route with the calculate-only flag as soon as both locations are known,
            // so an existing route shows its distance and duration on opening; a new route without
            // coordinates returns without a request.
            CallRouteApi(true);
            DialogResult = false;
            // Reset here because setting the address texts above marks the popup as shown.
            HasPopupShowed = false;
        }

        public void InitMapProviders()
        {
            // Old instances are unhooked first, so calling this again does not leave earlier
            // providers raising events into this model.
            if (mapService != null)
            {
                mapService.MapActionFinish -= MapService_MapActionFinish;
            }

            if (searchAddressProviderBase != null)
            {
                searchAddressProviderBase.SearchCompleted -= SearchProvider_SearchCompleted;
            }

            // The search provider is chosen from MapAction.Provider, compared in lower case
            // against the two recognized names.
            switch (MapAction.Provider.ToLower())
            {
                case "google":
                    searchAddressProviderBase = new GoogleSearchProvider();
                    break;
                case "ptv":
                    searchAddressProviderBase = new PTVSearchProvider();
                    break;
            }

            searchAddressProviderBase.SearchCompleted += SearchProvider_SearchCompleted;
            searchAddressProviderBase.Initialize();
            // A new MapAction is created on each call, and its finish event is the only path by
            // which route and geocode results reach this model.
            mapService = new MapAction();
            mapService.MapActionFinish += MapService_MapActionFinish;
        }

        public void CallAutocompleteApi(LocationWayTypeEnum wayType, string text)
        {
            // Null, empty or whitespace-only text starts no search; results arrive later through
            // SearchCompleted.
            if (string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            searchAddressProviderBase.Search(text, wayType);
        }

        public void LoadData()
        {
            // Load only fills the context's local cache; countries come favorites first, then by
            // name.
            DbContext.Country.OrderByDescending(x => x.IsFavorite).ThenBy(x => x.Name).Load();
            //CompanyDetail.Where() is a Client or a receiver of care
            DbContext.CompanyDetail.Where(x => (x.IsCareRecipient || x.IsClient) && x.IsActive).Load();
            // Clients is the context's Local view of CompanyDetail itself, so it tracks every
            // company entity in the context. Vehicles is a new collection copied from Local at
            // this moment.
            Clients = DbContext.CompanyDetail.Local;
            Currency = DbContext.GetMasterCompanyCurrency();
            DbContext.VehicleDetail.Where(x => !string.IsNullOrEmpty(x.PlateNumber)).Load();
            Vehicles = new ObservableCollection<VehicleDetail>(DbContext.VehicleDetail.Local);
            Addresses = new ObservableCollection<ApiAddress>();
        }

        public override void SaveChanges()
        {
            // Each save uses a fresh GUID as its token in the Setup row named LockId.
            var lockId = Guid.NewGuid();
            lockHeldElsewhere = false;

            try
            {
                // The update writes the token only when no value is stored, so while another save
                // holds the row this statement changes nothing.
                DbContext.Database.ExecuteSqlCommand("update Setup set value = @p0 where Name = 'LockId' and Value is null", lockId.ToString());

                // Reading the value back tells whether this save holds the lock. If another save
                // holds it, nothing is stored, the user is alerted and the form stays open.
                if (DbContext.Database.SqlQuery<int>("select count(*) from Setup where name = 'LockId' and value = @p0", lockId.ToString()).FirstOrDefault() < 1)
                {
                    lockHeldElsewhere = true;
                    RadWindow.Alert(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:RouteFailed"));
                    return;
                }

                StoreRoute();
                base.SaveChanges();
            }
            finally
            {
                // Runs after the early return as well as after success or an exception. Its where
                // clause matches only this save's token, so a failed attempt leaves another save's
                // lock in place, and a successful one releases its own.
                DbContext.Database.ExecuteSqlCommand("update Setup set value = null where Name = 'LockId' and Value = @p0", lockId.ToString());
            }
        }

        /// <summary>
        /// Each line's net amount is rounded to two places before its VAT is computed and rounded
        /// again. For example, quantity 2.5 at 10.01 gives 25.025, rounded to 25.03; at 20 % VAT
        /// that is 5.006, rounded to 5.01, for a total of 30.04.
        /// </summary>
        public void CalculateTotalPrice()
        {
            int percent = 100;
            decimal sumNet = 0;
            decimal sumVat = 0;
            foreach (var line in RouteServiceLinkList)
            {
                decimal price = Math.Round(line.Quantity * line.SellPrice, 2, MidpointRounding.AwayFromZero);
                sumVat += Math.Round((price * line.VatRateValue / percent).Value, 2, MidpointRounding.AwayFromZero);
                sumNet += price;
            }
            // The dispatcher total is written straight onto the Route, bypassing the property
            // setter that would rescale a single line's quantity. The driver total goes through
            // its property, and the dispatcher change is raised by hand.
            EditObject.DispacherTotalPrice = sumNet + sumVat;
            DriverTotalPrice = sumNet + sumVat;
            OnPropertyChanged(() => DispacherTotalPrice);
        }

        public void SetQuantity()
        {
            // Works only with exactly one line whose service has a measure unit; otherwise nothing
            // changes.
            if (RouteServiceLinkList.Count == 1)
            {
                var line = RouteServiceLinkList[0];
                var measUnit = line?.Service?.MeasureUnit;
                if (measUnit == null)
                {
                    return;
                }
                // Unit codes are compared case-insensitively. A duration of 1 h 30 min gives 90
                // for "min", 1.5 for "h" and 0.0625 for "d"; with no duration the quantity becomes
                // 0, and any other time code leaves it unchanged.
                if (measUnit.CategoryId == categoryTime.Id)
                {
                    if (string.Compare(measUnit.Code, "min", ignoreCase: true) == 0)
                    {
                        line.Quantity = (duration.HasValue) ? (decimal)duration.Value.TotalMinutes : 0;
                    }
                    else if (string.Compare(measUnit.Code, "h", ignoreCase: true) == 0)
                    {
                        line.Quantity = (duration.HasValue) ? (decimal)duration.Value.TotalHours : 0;
                    }
                    else if (string.Compare(measUnit.Code, "d", ignoreCase: true) == 0)
                    {
                        line.Quantity = (duration.HasValue) ? (decimal)duration.Value.TotalDays : 0;
                    }
                }
                else if (measUnit.CategoryId == categoryDistance.Id)
                {
                    // Route distance is held in kilometres: 12.5 km gives 12500 for "m", 1 250 000
                    // for "cm", 12 500 000 for "mm" and 12.5 for "km"; with no distance the
                    // quantity becomes 0.
                    decimal? value = EditObject.Distance;
                    if (string.Compare(measUnit.Code, "mm", ignoreCase: true) == 0)
                    {
                        line.Quantity = (value.HasValue) ? EditObject.Distance.Value * 1000000 : 0;
                    }
                    else if (string.Compare(measUnit.Code, "cm", ignoreCase: true) == 0)
                    {
                        line.Quantity = (value.HasValue) ? EditObject.Distance.Value * 100000 : 0;
                    }
                    else if (string.Compare(measUnit.Code, "m", ignoreCase: true) == 0)
                    {
                        line.Quantity = (value.HasValue) ? EditObject.Distance.Value * 1000: 0;
                    }
                    else if (string.Compare(measUnit.Code, "km", ignoreCase: true) == 0)
                    {
                        line.Quantity = (value.HasValue) ? EditObject.Distance.Value : 0;
                    }
                }
                else
                {
                    // A unit that measures neither time nor distance raises an alert and leaves
                    // the quantity as it was.
                    WellaVo.Infrastructure.MessageService.MessageService.ShowAlertMessage(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:RouteCantSetQuantity"));
                }
            }
        }

        protected override void OnDeleteCommand()
        {
            bool isRouteLineEmpty = false;
            // The index is taken before the row is deleted, so focus can return to the same
            // position afterwards.
            int indexRow = RouteServiceLinkList.IndexOf(SelectedItem);
            this.RouteGridControler.DeleteRow();

            // The grid is never left empty: a blank line linked to the route and the price list is
            // added, and focus moves to column 1 instead of 0.
            if (RouteServiceLinkList.Count == 0)
            {
                var routeServiceLink = new RouteServiceLinkVM(DbContext);
                routeServiceLink.Route = EditObject;
                routeServiceLink.RouteServices = RouteServices;
                RouteServiceLinkList.Add(routeServiceLink);
                isRouteLineEmpty = true;
            }
            this.RouteGridControler.FocusColumn(indexRow, isRouteLineEmpty ? 1 : 0, isRouteLineEmpty);
        }

        protected override void OnAddCommand()
        {
            // No row is inserted while the grid reports an invalid row.
            if (this.RouteGridControler.HasInvalidRow())
            {
                return;
            }
            this.RouteGridControler.InsertRow(false, false);
        }

        /// <summary>
        /// Empty override, so moving a line down does nothing on this form.
        /// </summary>
        protected override void OnDownCommand()
        {
        }

        /// <summary>
        /// Empty override, so moving a line up does nothing either.
        /// </summary>
        protected override void OnUpCommand()
        {
        }

        protected override bool IsModelValid()
        {
            // Uses only the Entity Framework validation result of the Route entry; the lines are
            // not validated here.
            return this.DbContext.Entry(EditObject).GetValidationResult().IsValid;
        }

        private void CollectWayPoint()
        {
            // Clearing and then adding raises CollectionChanged at each step. The second add, made
            // when both locations are known, starts a route request through
            // WayPoints_CollectionChanged.
            WayPoints.Clear();
            if (FromLocation != null)
            {
                WayPoints.Add(new WayPointItem(FromName, FromLocation.Value, DropType.Default));
            }

            if (ToLocation != null)
            {
                WayPoints.Add(new WayPointItem(ToName, ToLocation.Value, DropType.Default));
            }
        }

        /// <summary>
        /// Each stored line is copied into a view model by matching property names and given the
        /// price list, and then SetService and Calculate run on it before it joins the grid.
        /// </summary>
        private void FillLines(ObservableCollection<RouteServiceLink> routeLines)
        {
            if (RouteServiceLinkList == null)
            {
                RouteServiceLinkList = new ObservableCollection<RouteServiceLinkVM>();
            }

            foreach (RouteServiceLink line in routeLines)
            {
                var routeLineVM = new RouteServiceLinkVM(this.DbContext);
                routeLineVM.InjectFrom(line);
                routeLineVM.RouteServices = RouteServices;
                routeLineVM.SetService();
                routeLineVM.Calculate();
                RouteServiceLinkList.Add(routeLineVM);
            }
        }

        private void StoreRoute()
        {
            // The route's stored lines are read again so that updates are applied to entities the
            // context tracks.
            ObservableCollection<RouteServiceLink> routeLines = new ObservableCollection<RouteServiceLink>(DbContext.RouteServiceLink.Where(x => x.RouteId == EditObject.Id).OrderBy(x => x.Id));
            foreach (RouteServiceLinkVM line in RouteServiceLinkList)
            {
                // An Id of 0 marks a line that was never saved, and it is added as a new entity.
                // Any other line must be among the stored lines, since Single throws otherwise.
                if (line.Id == 0)
                {
                    var newItem = new RouteServiceLink();
                    newItem.InjectFrom(line);
                    DbContext.RouteServiceLink.Add(newItem);
                }
                else
                {
                    RouteServiceLink oldItem = routeLines.Single(x => x.Id == line.Id);
                    oldItem.InjectFrom(line);
                }
            }

            // A new route receives its final number here and is added; for a delete action the
            // route is removed instead.
            if (DataAction == DataAction.New)
            {
                EditObject.No = NumberSeriesDatabaseHelper.GetNumberSeries(true, true, DbContext, "RouteNo");
                DbContext.Route.Add(EditObject);
            }

            if (DataAction == DataAction.Delete)
            {
                DbContext.Route.Remove(EditObject);
            }

            // Marks the form result as successful; base.SaveChanges runs after this returns.
            DialogResult = true;
        }
        #endregion Methods

        /// <summary>
        /// Uses the localized short suffixes. 1 day 2 h 3 min 4 s gives "1", the day suffix, " 02",
        /// the hour suffix, ":03", the minute suffix, ":04" and the second suffix. Under a day the
        /// day part is dropped, so 45 min 7 s starts with "00". A null duration gives an empty
        /// string.
        /// </summary>
        private string FormatTimeSpan()
        {
            var span = this.duration;
            string day = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DayShort");
            string hour = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:HourShort");
            string minute = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MinuteShort");
            string second = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SecondShort");

            if (!span.HasValue)
            {
                return string.Empty;
            }

            if (span.Value.Days > 0)
            {
                return string.Format("{0}" + day + " {1:D2}" + hour + ":{2:D2}" + minute + ":{3:D2}" + second, span.Value.Days, span.Value.Hours, span.Value.Minutes, span.Value.Seconds);
            }
            return string.Format("{0:D2}" + hour + ":{1:D2}" + minute + ":{2:D2}" + second, span.Value.Hours, span.Value.Minutes, span.Value.Seconds);
        }

        private void OnLocationSelectionChanged(RadAutoCompleteBox sender)
        {
            // The sender's Name tells SelectAddress whether the pickup or the destination field
            // changed.
            string name = sender.Name;

            var selectedItem = sender.SelectedItem as ApiAddress;

            SelectAddress(selectedItem, name);
        }

        /// <summary>
        /// Async void, started from the selection command. It builds a new ApiAddress from the
        /// selection and, for the google provider, may replace it with the detail lookup result
        /// before storing it.
        /// </summary>
        private async void SelectAddress(ApiAddress selectedItem, string name)
        {
            ApiAddress address = null;
            address = selectedItem != null ? new ApiAddress(selectedItem) : null;

            if (string.Compare(MapAction.Provider, "google", ignoreCase: true) == 0)
            {
                address = await CallGoogleApi(selectedItem, address);
            }

            switch (name)
            {
                case FromName:
                    {
                        // A cleared selection removes the address and empties the text; the text
                        // setter then drops the stored coordinates and rebuilds the way points.
                        if (selectedItem == null)
                        {
                            PickupAddress = null;
                            PickupAddressText = string.Empty;
                            break;
                        }

                        PickupAddress = address;
                        if (PickupAddress != null)
                        {
                            // The selected coordinates are copied onto the Route, where they take
                            // precedence in FromLocation.
                            EditObject.PickupLatitude = this.PickupAddress.Latitude;
                            EditObject.PickupLongitude = this.PickupAddress.Longitude;
                        }
                        break;
                    }
                case ToName:
                    {
                        if (selectedItem == null)
                        {
                            DestinationAddress = null;
                            DestinationAddressText = string.Empty;
                            break;
                        }

                        // Same as the pickup branch, for the destination address and its
                        // coordinates.
                        DestinationAddress = address;
                        if (DestinationAddress != null)
                        {
                            EditObject.DestinationLatitude = this.DestinationAddress.Latitude;
                            EditObject.DestinationLongitude = this.DestinationAddress.Longitude;
                        }
                        break;
                    }
            }
            ((DelegateCommand)SaveCommand).RaiseCanExecuteChanged();
            // Afterwards Save and Find Route availability are refreshed, and the way points are
            // rebuilt, which starts a route request when both points are known.
            CanExecuteCalcRoute();
            CollectWayPoint();
        }

        private async Task<ApiAddress> CallGoogleApi(ApiAddress selectedItem, ApiAddress address)
        {
            if (selectedItem != null)
            {
                // Details are fetched only when the suggestion carries a place id or reference;
                // otherwise the address passed in is returned as it is.
                if (!string.IsNullOrEmpty(selectedItem.GooglePlaceId) || !string.IsNullOrEmpty(selectedItem.GooglePlaceReference))
                {
                    var result = await googleDetailApi.CallApi(selectedItem);
                    address = new ApiAddress(result);
                }
            }
            return address;
        }

        private void CanExecuteCalcRoute()
        {
            // Find Route needs both a pickup and a destination location, from either the Route's
            // coordinates or the selected addresses.
            if (FromLocation != null && ToLocation != null)
            {
                CanExecuteCalculateRoute = true;
            }
            else
            {
                CanExecuteCalculateRoute = false;
            }
        }

        private void LoadRouteServices()
        {
            // Only active price-list entries visible at the cash desk are loaded, and
            // RouteServices is the context's Local view of them.
            DbContext.ItemPriceListDetail.Where(x => x.IsActive && x.IsCashDeskVisible).Load();
            RouteServices = DbContext.ItemPriceListDetail.Local;
            // The first entry whose type name matches, ignoring case, becomes the day or night
            // fare; either can be null when no entry matches.
            DayFare = RouteServices.FirstOrDefault(x => string.Compare(x.TypeName, "Day Fare", true) == 0);
            NightFare = RouteServices.FirstOrDefault(x => string.Compare(x.TypeName, "Night Fare", true) == 0);
        }

        private void OnClearExecute()
        {
            // Resets the form but keeps the route's number and lines. The addresses are nulled
            // before the texts are emptied, so the rebuilds triggered by the text setters find no
            // coordinates to fall back on.
            WayPoints.Clear();
            DestinationAddress = null;
            PickupAddress = null;
            EditObject.Client = null;
            EditObject.ClientId = null;
            EditObject.ClientName = null;
            EditObject.ClientPickUpTime = DateTime.Now;
            EditObject.Notes = null;
            EditObject.NumberPlate = null;
            EditObject.NumberPlateId = 0;
            EditObject.RouteEndTime = null;
            EditObject.Distance = 0;
            duration = null;
            // Marked as changed, because the route no longer matches the addresses on screen.
            HasAddressChanged = true;
            EditObject.DispacherTotalPrice = 0;
            EditObject.DriverTotalPrice = 0;
            PickupAddressText = string.Empty;
            DestinationAddressText = string.Empty;
            // The totals were written straight onto the Route, so their change notifications are
            // raised by hand.
            OnPropertyChanged(() => DispacherTotalPrice);
            OnPropertyChanged(() => DurationLabel);
        }

        private void OnSaveExecute()
        {
            if (!IsModelValid())
            {
                return;
            }

            SaveChanges();

            // A save stopped by the lock stored and staged nothing, so the form stays open with the
            // user's edits.
            if (lockHeldElsewhere)
            {
                return;
            }

            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<FormCloseRequestEvent<Route>>().Publish(this);
        }

        private void MapService_MapActionFinish(object sender, MapActionEventArgs e)
        {
            // Handles every outcome of the map service; whatever the outcome, Find Route
            // availability is checked again afterwards and IsBusy is cleared, which enables Save.
            switch (e.MapActionType)
            {
                case MapActionTypeEnum.ShowError:
                    {
                        WellaVo.Infrastructure.MessageService.MessageService.ShowAlertMessage(e.Error.Message);
                        break;
                    }
                case MapActionTypeEnum.GeocodeStart:
                case MapActionTypeEnum.GeocodeFinish:
                    {
                        // Geocode start and finish both go to GeocodeProcessing, together with the
                        // way type the event carries.
                        GeocodeProcessing(e, (LocationWayTypeEnum)e.WayType);
                        break;
                    }

                case MapActionTypeEnum.RouteEventAppointed:
                    {
                        HasAddressChanged = false;
                        // Stores the route's duration and distance and refreshes both labels.
                        // Quantity and totals are recomputed only when the event is not marked as
                        // draw-only.
                        duration = e.Duration;
                        EditObject.Distance = e.Distance.Value;
                        OnPropertyChanged(() => Distance);
                        OnPropertyChanged(() => DurationLabel);
                        if (!e.IsDrawRouteOnly)
                        {
                            SetQuantity();
                            CalculateTotalPrice();
                        }
                        RouteCalculated = true;
                        break;
                    }
            }

            CanExecuteCalcRoute();
            IsBusy = false;
        }
        private void GeocodeProcessing(MapActionEventArgs results, LocationWayTypeEnum wayType)
        {
            ApiAddress geoAddress = null;

            // With no geocode result, the user is told which field could not be found and what
            // text it held, and nothing else changes.
            if (results.GeocodeResults.Count == 0)
            {
                ShowMessages(wayType);

                return;
            }

            ApiAddress address = results.GeocodeResults.FirstOrDefault();

            // Open the popup if there are multiple choices:
            if (results.GeocodeResults.Count > 1)
            {
                // With several results, a chooser dialog opens, seeded with the first result;
                // cancelling it leaves the addresses and coordinates as they were.
                var addrChooser = new FormController<ApiAddress, AddressChooseForm>(address, DataAction.New, this.DbContext, results.GeocodeResults);

                if (!addrChooser.ShowDialog())
                {
                    return;
                }

                address = addrChooser.FormReturnValue as ApiAddress;
            }

            // The coordinates are written onto the Route before the text. A non-empty formatted
            // address leaves them in place, while an empty one clears them again through the text
            // setter.
            geoAddress = new ApiAddress(address);

            // Store the From and To ApiAddresses:
            if (wayType == LocationWayTypeEnum.From)
            {
                this.PickupAddress = geoAddress;
                EditObject.PickupLongitude = geoAddress.Longitude;
                EditObject.PickupLatitude = geoAddress.Latitude;
                PickupAddressText = address.FormattedAddress;
            }
            else
            {
                DestinationAddress = geoAddress;
                EditObject.DestinationLongitude = geoAddress.Longitude;
                EditObject.DestinationLatitude = geoAddress.Latitude;
                DestinationAddressText = address.FormattedAddress;
            }

            CollectWayPoint();
        }


        private void ShowMessages(LocationWayTypeEnum wayType)
        {
            // The localized message is formatted with the field's label and the text typed into
            // that field.
            string message = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:CantFindAddress");
            string locationLabel;
            string locationText;
            if (wayType == LocationWayTypeEnum.From)
            {
                locationLabel = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:PickupAddress");
                locationText = PickupAddressText;
            }
            else
            {
                locationLabel = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DestinationAddress");
                locationText = DestinationAddressText;
            }

            WellaVo.Infrastructure.MessageService.MessageService.ShowAlertMessage(string.Format(message, locationLabel, locationText));
        }

        private void SetPopupPropertyToTrue()
        {
            // Both flags are set, and HasPopupShowed is raised again explicitly, so bindings get a
            // notification even when the flag was already true.
            HasAddressChanged = HasPopupShowed = true;
            OnPropertyChanged(() => HasPopupShowed);
        }

        private void SearchProvider_SearchCompleted(object sender, EventArgs e)
        {
            // The provider's result is read with GetData. An error is ignored and keeps the
            // current list; a non-null list replaces Addresses with a new collection; a null list
            // empties the current one.
            var result = searchAddressProviderBase.GetData();

            if (result.Error != null)
            {
                return;
            }

            if (result.Addesses != null)
            {
                Addresses = new ObservableCollection<ApiAddress>(result.Addesses);
                OnPropertyChanged(() => Addresses);
                return;
            }

            Addresses.Clear();
        }

        private void OnSearchTextChanged(RadAutoCompleteBox sender)
        {
            // The sender's Name is compared case-insensitively with "From"; any other name is
            // treated as the destination.
            LocationWayTypeEnum type = string.Compare(sender.Name, FromName, true) == 0 ? LocationWayTypeEnum.From : LocationWayTypeEnum.To;
            string facilityName = null;
            if (sender.SearchText != null)
            {
                // Straight and typographic double quotes are stripped, and the cleaned text is
                // written back to the box before searching.
                facilityName = sender.SearchText.Replace("\"", string.Empty);
                facilityName = facilityName.Replace(@"“", string.Empty);
                facilityName = facilityName.Replace(@"„", string.Empty);
            }

            sender.SearchText = facilityName;
            CallAutocompleteApi(type, facilityName);
        }

        /// <summary>
        /// Explicit route lookup from the Find Route button, without the calculate-only flag.
        /// </summary>
        private void OnFindRouteExecute() => CallRouteApi();

        private void CallRouteApi(bool isCalculateOnly = false)
        {
            // Returns while a request is running or while either location is missing.
            if (IsBusy || FromLocation == null || ToLocation == null)
            {
                return;
            }

            // IsBusy is set before the rebuild: CollectWayPoint raises CollectionChanged, whose
            // handler calls back into this method and stops at the busy check, so only one request
            // is sent.
            IsBusy = true;
            CollectWayPoint();
            // The result comes back through MapActionFinish, which also clears IsBusy.
            mapService.FindRoute(FromLocation.Value, ToLocation.Value, isCalculateOnly);
        }

        private void WayPoints_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Requests a route only once both points are in the collection, so the steps of a
            // rebuild that leave fewer points are ignored.
            if (wayPoints.Count > 1)
            {
                CallRouteApi();
            }
        }

        private void InitRouteServiceLink()
        {
            // Picks the fare for the first line by the current time of day. With an active day
            // fare from 06:00 to 20:00, 14:30 selects the day fare and 21:15 the night fare; both
            // bounds are inclusive.
            DateTime date = DateTime.Now;
            if (DayFare != null && DayFare.IsActive)
            {
                if (DayFare.BeginTime.HasValue && DayFare.EndTime.HasValue)
                {
                    if (DayFare.BeginTime.Value.TimeOfDay <= date.TimeOfDay && DayFare.EndTime.Value.TimeOfDay >= date.TimeOfDay)
                    {
                        // Needs the first line that InitModel adds before calling this.
                        RouteServiceLinkList[0].PriceListService = DayFare;
                        return;
                    }
                }
            }

            // Used whenever the day fare is missing, inactive, lacks either time or does not cover
            // the current time; it can be null when no night fare exists.
            RouteServiceLinkList[0].PriceListService = NightFare;
        }

    }
}
