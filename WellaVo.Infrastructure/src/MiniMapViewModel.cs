/*
 * Drives a map-based route editor for one transport: it turns the transport's stops into an
 * ordered list of way points, builds an editable panel for each, asks a routing action for a path
 * through them, draws that path with its distance and time, and writes path and points back to the
 * database. Setting TransportId clears the previous map state and calls LoadRouting, which reads
 * either a stored route row, whose blobs are binary-serialized lists of string arrays, or the
 * transport's start, parcel and end locations. WayPoints and the children of PanelContainer share
 * one index space, so selection, panel edits, map clicks and removals all address a way point by
 * its panel's position. LoadSettings must run first, because it creates the routing action whose
 * finish event feeds ShowRouteMethod.
 */
namespace WellaVo.Infrastructure
{
  using WellaVo.Data.Models;
  using Microsoft.Practices.Prism.Commands;
  using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
  using Microsoft.Practices.Prism.Mvvm;
  using System;
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Data.Entity;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Runtime.Serialization;
  using System.Runtime.Serialization.Formatters.Binary;
  using System.Windows;
  using System.Windows.Controls;
  using Label = System.Windows.Controls.Label;
  using System.Windows.Input;
  using System.Windows.Media;
  using System.Windows.Shapes;
  using Telerik.Windows;
  using Telerik.Windows.Controls;
  using Telerik.Windows.Controls.Map;
  using Telerik.Windows.Controls.MaskedInput;
  using WPFLocalizeExtension.Extensions;

  public class MiniMapViewModel : BindableBase
  {

    /// <summary>
    /// Colors and weights shared by every way-point panel; the light blue brush marks the selected
    /// panel, and the white one is restored when the selection moves away.
    /// </summary>
    SolidColorBrush settingPanelTextColor = new SolidColorBrush(Colors.White);
    SolidColorBrush settingSelectedPanelTextColor = new SolidColorBrush(Colors.LightBlue);
    double settingPanelOpacity = 1;
    /// <summary>
    /// Path of the route last loaded or computed; OnSaveTransport serializes exactly these points.
    /// </summary>
    LocationCollection routeResponseResultRoutePathPoints = new LocationCollection();
    FontWeight settingPanelTextTitleFontWeight = FontWeights.Bold;
    FontWeight settingPanelTextNormalFontWeight = FontWeights.Normal;
    SolidColorBrush settingPanelBackground = new SolidColorBrush() { Color = Colors.Black, Opacity = 0.6 };
    private const string FromPointName = "From";
    private const string ToPointName = "To";
    private const string ViaPointName = "Via_";

    /// <summary>
    /// Created in LoadSettings; its finish event delivers computed routes to ShowRouteMethod.
    /// </summary>
    private MapAction mapAction;
    /// <summary>
    /// Route row read in LoadRouting; it stays null until a route is loaded or first saved, and
    /// that decides whether OnSaveTransport inserts or updates.
    /// </summary>
    private TransportRoute routeInfo;
    FieldsMapping truckMapping;
    FieldsMapping trailerMapping;
    private int? transportId;
    /// <summary>
    /// Index of the selected stop, valid for both WayPoints and PanelContainer.Children because the
    /// panels are kept in way-point order.
    /// </summary>
    private int? selectedWayPoint;
    /// <summary>
    /// Summary of the current route, null after a transport change until a route is loaded or
    /// computed; the distance also scales the spacing of history markers.
    /// </summary>
    private long? routeResponseResultSummaryTimeInSeconds;
    private double? routeResponseResultSummaryDistance;

    private RadMap _radMap;
    private StackPanel _tollInfoPanel;
    private StackPanel _panelContainer;
    private Style _linkButtonStyle;
    private VisualizationLayer _routeLayer;
    private VisualizationLayer _historyLayer;
    private DelegateCommand _findRoute;
    private DelegateCommand _addViaPoint;
    private DelegateCommand _saveTransport;
    private ObservableCollection<MiniMapItem> _mapItems;
    private ObservableCollection<WayPointItem> _wayPoints;
    private ObservableCollection<MiniMapItem> _historyPoints;
    private MiniMap _miniMap;

    /// <summary>
    /// The view-bound members below are dereferenced without null checks by the methods further
    /// down, so they must be assigned before those methods run.
    /// </summary>
    public RadMap RadMap
    {
      get { return _radMap; }
      set { if (Equals(_radMap, value)) { return; } _radMap = value; OnPropertyChanged(nameof(RadMap)); }
    }

    public StackPanel TollInfoPanel
    {
      get { return _tollInfoPanel; }
      set { if (Equals(_tollInfoPanel, value)) { return; } _tollInfoPanel = value; OnPropertyChanged(nameof(TollInfoPanel)); }
    }

    public StackPanel PanelContainer
    {
      get { return _panelContainer; }
      set { if (Equals(_panelContainer, value)) { return; } _panelContainer = value; OnPropertyChanged(nameof(PanelContainer)); }
    }

    public Style LinkButtonStyle
    {
      get { return _linkButtonStyle; }
      set { if (Equals(_linkButtonStyle, value)) { return; } _linkButtonStyle = value; OnPropertyChanged(nameof(LinkButtonStyle)); }
    }

    public VisualizationLayer RouteLayer
    {
      get { return _routeLayer; }
      set { if (Equals(_routeLayer, value)) { return; } _routeLayer = value; OnPropertyChanged(nameof(RouteLayer)); }
    }

    public VisualizationLayer HistoryLayer
    {
      get { return _historyLayer; }
      set { if (Equals(_historyLayer, value)) { return; } _historyLayer = value; OnPropertyChanged(nameof(HistoryLayer)); }
    }

    public DelegateCommand FindRoute
    {
      get { return _findRoute; }
      set { if (Equals(_findRoute, value)) { return; } _findRoute = value; OnPropertyChanged(nameof(FindRoute)); }
    }

    public DelegateCommand AddViaPoint
    {
      get { return _addViaPoint; }
      set { if (Equals(_addViaPoint, value)) { return; } _addViaPoint = value; OnPropertyChanged(nameof(AddViaPoint)); }
    }

    public DelegateCommand SaveTransport
    {
      get { return _saveTransport; }
      set { if (Equals(_saveTransport, value)) { return; } _saveTransport = value; OnPropertyChanged(nameof(SaveTransport)); }
    }

    public ObservableCollection<MiniMapItem> MapItems
    {
      get { return _mapItems; }
      set { if (object.Equals(_mapItems, value)) { return; } _mapItems = value; OnPropertyChanged(nameof(MapItems)); }
    }

    public ObservableCollection<WayPointItem> WayPoints
    {
      get { return _wayPoints; }
      set { if (object.Equals(_wayPoints, value)) { return; } _wayPoints = value; OnPropertyChanged(nameof(WayPoints)); }
    }

    public ObservableCollection<MiniMapItem> HistoryPoints
    {
      get { return _historyPoints; }
      set { if (object.Equals(_historyPoints, value)) { return; } _historyPoints = value; OnPropertyChanged(nameof(HistoryPoints)); }
    }

    public MiniMap MiniMap
    {
      get { return _miniMap; }
      set { if (object.Equals(_miniMap, value)) { return; } _miniMap = value; OnPropertyChanged(nameof(MiniMap)); }
    }

    public int? TransportId
    {
      get { return transportId; }
      set
      {
        if (transportId == value) { return; }
        if (transportId != value)
        {
          // A null id stops here, before the reset and before the command refresh below.
          SetProperty(ref transportId, value);
          if (value == null) { return; }
          // The old route line, summary, toll labels and marker collections are cleared first, so
          // nothing from the previous transport remains if LoadRouting finds no route and returns
          // early.
          this.MiniMap.RouteLayer.Items.Clear();
          this.routeResponseResultSummaryTimeInSeconds = null;
          this.routeResponseResultSummaryDistance = null;
          this.routeResponseResultRoutePathPoints = new LocationCollection();
          this.MiniMap.TollInfoPanel.Children.Clear();
          if (this.MiniMap.MapItems != null) { this.MiniMap.MapItems.Clear(); }
          if (this.MiniMap.WayPoints != null) { this.MiniMap.WayPoints.Clear(); }
          if (this.MiniMap.HistoryPoints != null) { this.MiniMap.HistoryPoints.Clear(); }
          // Selection goes back to the first stop, since indexes from the old list may not exist
          // in the new one.
          this.selectedWayPoint = 0;
          this.LoadRouting();
        }
        // All three commands depend on TransportId, so their CanExecute is re-evaluated after each
        // change.
        this.SaveTransport.RaiseCanExecuteChanged();
        this.AddViaPoint.RaiseCanExecuteChanged();
        this.FindRoute.RaiseCanExecuteChanged();
      }
    }
    
    /// <summary>
    /// Prepares the view model: creates the routing action and hooks its finish event, which
    /// OnFindRoute depends on, and centers the map on the configured default.
    /// </summary>
    public void LoadSettings()
    {
      truckMapping = new VehicleFieldsMapping(VehicleCategoryEnum.Truck_12, false);
      trailerMapping = new VehicleFieldsMapping(VehicleCategoryEnum.Truck_With_Semitrailer, false);
      mapAction = new MapAction();
      mapAction.MapActionFinish += this.MapAction_MapActionFinish;
      this.selectedWayPoint = 0;

      using (WellaVoDbContext dbContext = new WellaVoDbContext())
      {
        // The setting value is expected as "latitude;longitude" with a dot as decimal separator;
        // for example "10.5;20.25" centers on latitude 10.5, longitude 20.25. Any other number of
        // parts leaves both at 0, so the map centers on (0, 0).
        string[] value = dbContext.Setup.FirstOrDefault(x => string.Compare(x.Name, "DeviceLocation.DefaultMapCenter") == 0).Value.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

        double lat = 0; double lon = 0;
        if (value.Length == 2)
        {
          double.TryParse(value[0], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out lat);
          double.TryParse(value[1], NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out lon);
        }
        this.RadMap.Center = new Location(lat, lon);
      }
    }

    /// <summary>
    /// Fills WayPoints for the current transport and, when a stored route exists, redraws it with
    /// its distance and time. Does nothing without a TransportId.
    /// </summary>
    public void LoadRouting()
    {
      if (!TransportId.HasValue) return;
      using (WellaVoDbContext dbContext = new WellaVoDbContext())
      {
        this.routeInfo = dbContext.TransportRoute.SingleOrDefault(x => x.TransportId.HasValue && x.TransportId.Value == this.TransportId);
        this.WayPoints = new ObservableCollection<WayPointItem>();
        List<TelematicsLocation> listOfLocations = null;
        // Without stored way points the stops are rebuilt from the transport itself: start, then
        // for each parcel detail row its loading point followed by its unloading point, then end.
        // A transport lacking a start or end location returns with WayPoints empty and no route
        // drawn.
        if (routeInfo == null || routeInfo.WayPoints == null)
        {
          var transp = dbContext.Transport.Single(x => x.Id == this.TransportId);
          if (transp.StartLocation == null || transp.EndLocation == null) return;
          this.WayPoints.Add(new WayPointItem(transp.StartLocation.Name, new Location(Convert.ToDouble(transp.StartLocation.Latitude), Convert.ToDouble(transp.StartLocation.Longitude)), DropType.Parcel));
          dbContext.ParcelLoadingPointsDetail.Load();
          foreach(var p in dbContext.ParcelLoadingPointsDetail.Where(x => x.TransportId == this.TransportId))
          {
            this.WayPoints.Add(new WayPointItem("" + p.LName, new Location(Convert.ToDouble(p.LLatitude), Convert.ToDouble(p.LLongitude)), DropType.Parcel));
            this.WayPoints.Add(new WayPointItem("" + p.UName, new Location(Convert.ToDouble(p.ULatitude), Convert.ToDouble(p.ULongitude)), DropType.Parcel));
          }
          WayPoints.Add(new WayPointItem(transp.EndLocation.Name, new Location(Convert.ToDouble(transp.EndLocation.Latitude), Convert.ToDouble(transp.EndLocation.Longitude)), DropType.Parcel));
          this.MiniMap.WayPoints = WayPoints;
        }
        else
        {
          // Stored way points are a binary-serialized List<string[]>, one array per stop; the
          // binder rejects any other type in the stream.
          using (var memoryStream = new MemoryStream(routeInfo.WayPoints))
          {
            var binaryFormatter = new BinaryFormatter();
            binaryFormatter.Binder = new RouteSerializationBinder();
            memoryStream.Seek(0, SeekOrigin.Begin);
            var lls = (List<string[]>)binaryFormatter.Deserialize(memoryStream);
            listOfLocations = GetTelematicsLocationFromListOfStrings(lls);
          }

          this.WayPoints = new ObservableCollection<WayPointItem>();
          for (int i1 = 0; i1 < listOfLocations.Count; i1++)
          {
            var loc = listOfLocations[i1];
            // Manual stops get a caption from their list index, so the stop at index 2 becomes the
            // localized Via text plus " 2", the same numbering BuildPanelContainer uses.
            if (loc.Type == DropType.Manual) { loc.Description = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Via") + " " + i1.ToString(); }
            var newItem = new WayPointItem(loc.Description, new Location(loc.Latitude, loc.Longitude), loc.Type);
            this.WayPoints.Add(newItem);
          }

          this.MiniMap.WayPoints = WayPoints;
        }

        // With no route row only the rebuilt stops are shown; no path, distance or time is drawn.
        if (routeInfo == null) { return; }

        // The path uses the same string-array format; this list replaces the way-point list read
        // above, which has already been copied into WayPoints.
        using (var memoryStream = new MemoryStream(routeInfo.RouteObject))
        {
          var binaryFormatter = new BinaryFormatter();
          binaryFormatter.Binder = new RouteSerializationBinder();
          memoryStream.Seek(0, SeekOrigin.Begin);
          var lls = (List<string[]>)binaryFormatter.Deserialize(memoryStream);
          listOfLocations = GetTelematicsLocationFromListOfStrings(lls);
        }

        LocationCollection locationCollection = new LocationCollection();
        foreach (var loc in listOfLocations)
        {
          Location l = new Location();
          l.Latitude = loc.Latitude;
          l.Longitude = loc.Longitude;
          l.Description = loc.Description;
          locationCollection.Add(l);
        }
        PolylineData polyLineData = new PolylineData()
        {
          Points = locationCollection,
          ShapeFill = new MapShapeFill()
          { Stroke = new SolidColorBrush(Colors.Red), StrokeThickness = 2 }
        };
        // These are read back so that a later save without recomputing writes the same path,
        // distance and time again.
        this.routeResponseResultSummaryTimeInSeconds = routeInfo.Time;
        this.routeResponseResultSummaryDistance = routeInfo.Distance;
        this.routeResponseResultRoutePathPoints = locationCollection;
        // The summary distance is assigned before this call because PolyLineToHistoryPoints uses
        // it to scale the spacing of markers.
        PolyLineToHistoryPoints(locationCollection);

        this.RouteLayer.Items.Add(polyLineData);
        SetBestView(locationCollection);

        var d = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DayShort");
        var h = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:HourShort");
        var m = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MinuteShort");
        var s = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SecondShort");

        // A missing time shows as zero. Example: 93784 seconds is 1 day, 2 h, 3 min and 4 s, so
        // the first format gives 1, the day unit, 02, the hour unit, :03, the minute unit, :04 and
        // the second unit; below one day the day part is dropped.
        var time = TimeSpan.FromSeconds(routeResponseResultSummaryTimeInSeconds.GetValueOrDefault());
        string timeSpanStr;
        if (time.Days > 0)
        {
          timeSpanStr = string.Format(@"{0}" + d + " {1:D2}" + h + ":{2:D2}" + m + ":{3:D2}" + s, time.Days, time.Hours, time.Minutes, time.Seconds);
        }
        else
        {
          timeSpanStr = string.Format(@"{0:D2}" + h + ":{1:D2}" + m + ":{2:D2}" + s, time.Hours, time.Minutes, time.Seconds);
        }
        // The distance is shown in its default string form; a null distance gives an empty value.
        this.AddTollInfoPanel(string.Empty + this.routeResponseResultSummaryDistance, timeSpanStr);        
      }
    }

    /// <summary>
    /// Asks the routing action for a path through all stops in list order. The result arrives
    /// through MapAction_MapActionFinish rather than a return value; the old line is removed first
    /// so only the new one is drawn.
    /// </summary>
    public void OnFindRoute()
    {
      if (!this.TransportId.HasValue || this.WayPoints == null) { return; }

      this.RouteLayer.Items.Clear();
      LocationCollection locPoints = new LocationCollection();
      foreach (var wp in this.WayPoints)
      {
        locPoints.Add(wp.Location);
      }
      this.mapAction.FindRoute(locPoints);
    }

    /// <summary>
    /// Inserts a manual stop right after the selected one and selects it; the selected stop may not
    /// be the last. Example: with [A, B, C] and A selected the list becomes [A, Via 1, B, C] and
    /// index 1 is selected. The new stop has a default location until it is edited or picked on the
    /// map.
    /// </summary>
    public void OnAddViaPoint()
    {
      if (!TransportId.HasValue || selectedWayPoint == null || WayPoints == null || selectedWayPoint > WayPoints.Count - 2) { return; }
      WayPointItem newWayPoint = new WayPointItem(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Via") + " " + (selectedWayPoint.Value + 1).ToString(), new Location(), DropType.Manual);

      // The highlight is cleared on the old panel before the index moves; the new panel's
      // highlight is set by BuildPanelContainer, which applies selectedWayPoint.
      SetForegroundOf(PanelContainer.Children[selectedWayPoint.Value] as Grid, settingPanelTextColor);
      this.selectedWayPoint = this.selectedWayPoint + 1;

      this.WayPoints.Insert(selectedWayPoint.Value, newWayPoint);
      this.MiniMap.WayPoints = WayPoints;
    }

    public void OnSaveTransport()
    {
      // Saves the path of the last computed or loaded route. If there is none for this transport,
      // the collection is empty and an empty path is stored.
      if (!TransportId.HasValue || routeResponseResultRoutePathPoints == null || WayPoints == null) { return; }

      // Writes the current path, distance and time into the transport's route row, inserting the
      // row when none was loaded, and stores the way points only when they cannot be rebuilt.
      using (WellaVoDbContext dbContext = new WellaVoDbContext())
      {
        BinaryFormatter binaryFormatter = new BinaryFormatter();

        var locations = new List<TelematicsLocation>();
        foreach (var location in routeResponseResultRoutePathPoints)
        {
          var newLocation = new TelematicsLocation();
          newLocation.Latitude = location.Latitude;
          newLocation.Longitude = location.Longitude;
          newLocation.Description = location.Description;
          locations.Add(newLocation);
        }

        using (MemoryStream memoryStream = new MemoryStream())
        {
          var lls = ConvertListOfTelematicsLocationToListOfStrings(locations);
          binaryFormatter.Serialize(memoryStream, lls);

          // The first save for a transport inserts a new row and keeps it as routeInfo, so the
          // way-point assignment below lands on the same entity before SaveChanges.
          if (routeInfo == null)
          {
            routeInfo = new TransportRoute() { RouteObject = memoryStream.ToArray(), TransportId = this.TransportId, Distance = this.routeResponseResultSummaryDistance, Time = this.routeResponseResultSummaryTimeInSeconds };
            dbContext.TransportRoute.Add(routeInfo);
          }
          else
          {
            // routeInfo came from an earlier, disposed context, so the row is fetched again here
            // to be tracked by this context and have its changes saved.
            routeInfo = dbContext.TransportRoute.Single(x => x.Id == routeInfo.Id);
            // Distance and time are stored as they are, as in the new-row branch above.
            routeInfo.Distance = this.routeResponseResultSummaryDistance;
            routeInfo.Time = this.routeResponseResultSummaryTimeInSeconds;
            routeInfo.RouteObject = memoryStream.ToArray();
            routeInfo.TransportId = this.TransportId;
          }
        }

        // Way points are stored only if some stop has a type other than Parcel; an all-parcel list
        // is set to null, so LoadRouting rebuilds it from the transport and parcel data.
        if (HasNonParcelPoint())
        {
          locations = new List<TelematicsLocation>();
          foreach (var wayPoint in WayPoints)
          {
            var newLocation = new TelematicsLocation();
            newLocation.Latitude = wayPoint.Location.Latitude;
            newLocation.Longitude = wayPoint.Location.Longitude;
            newLocation.Description = wayPoint.Caption;
            newLocation.Type = wayPoint.Type;
            locations.Add(newLocation);
          }
          using (MemoryStream memoryStream = new MemoryStream())
          {
            var lls = ConvertListOfTelematicsLocationToListOfStrings(locations);
            binaryFormatter.Serialize(memoryStream, lls);
            routeInfo.WayPoints = memoryStream.ToArray();
          }
        }
        else { routeInfo.WayPoints = null; }

        dbContext.SaveChanges();
      }
    }

    /// <summary>
    /// Rebuilds one panel per way point in list order. From and To are added first, and each via
    /// panel is then inserted before the last child, so the final order is From, Via 1, and so on,
    /// then To, matching WayPoints indexes.
    /// </summary>
    public void BuildPanelContainer()
    {
      PanelContainer.Children.Clear();
      if (WayPoints == null) { return; }
      if (WayPoints.Count > 0)
      {
        AddRoutePointPanel(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:From") + ": " + this.WayPoints[0].Caption, FromPointName, false, WayPoints[0].Location.Latitude, WayPoints[0].Location.Longitude, WayPoints[0].Type);
        AddRoutePointPanel(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:To") + ": " + this.WayPoints[WayPoints.Count - 1].Caption, ToPointName, false, WayPoints[WayPoints.Count - 1].Location.Latitude, WayPoints[WayPoints.Count - 1].Location.Longitude, WayPoints[WayPoints.Count - 1].Type);
      }
      for (int i = 1; i < WayPoints.Count - 1; i++)
      {
        var title = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Via") + " " + i.ToString();
        // Parcel vias show their caption as well; manual vias show only the number, such as "Via
        // 2".
        if (WayPoints[i].Type == DropType.Parcel) { title = title + ": " + this.WayPoints[i].Caption; }
        AddRoutePointPanel(title, "Via" + i.ToString(), true, WayPoints[i].Location.Latitude, WayPoints[i].Location.Longitude, WayPoints[i].Type);
      }

      // Only an index from 1 to Count - 1 is highlighted; index 0 keeps the normal color.
      if (this.selectedWayPoint > 0 && this.selectedWayPoint < this.WayPoints.Count)
      {
        this.SetForegroundOf(this.PanelContainer.Children[this.selectedWayPoint.Value] as Grid, this.settingSelectedPanelTextColor);
      }
    }

    /// <summary>
    /// Cancels a pending crosshair pick: detaches the one-shot map click handler and restores the
    /// arrow cursor.
    /// </summary>
    public void CancelMapClick()
    {
      if (this.handler == null) { return; }
      this.RadMap.MapMouseClick -= this.handler;
      Mouse.OverrideCursor = Cursors.Arrow;
    }
    #region Private methods

    /// <summary>
    /// True when any stop has a type other than Parcel; an empty list gives false.
    /// </summary>
    private bool HasNonParcelPoint()
    {
      foreach (var wp in WayPoints)
      {
        if (wp.Type != DropType.Parcel) return true;
      }
      return false;
    }

    /// <summary>
    /// Turns the deserialized arrays back into locations, one per array and in the same order; the
    /// layout of each array is up to TelematicsLocation.LoadFromStringArray.
    /// </summary>
    private List<TelematicsLocation> GetTelematicsLocationFromListOfStrings(List<string[]> listOfLocationsString)
    {
      var listOfLocations = new List<TelematicsLocation>();
      foreach (var locationString in listOfLocationsString)
      {
        listOfLocations.Add(TelematicsLocation.LoadFromStringArray(locationString));
      }
      return listOfLocations;
    }

    /// <summary>
    /// Inverse of GetTelematicsLocationFromListOfStrings: each location becomes one string array
    /// via ToStringArray, so the stored blob holds only types the binder accepts.
    /// </summary>
    private List<string[]> ConvertListOfTelematicsLocationToListOfStrings(List<TelematicsLocation> locations)
    {
      var lls = new List<string[]>();
      foreach (var location in locations)
      {
        lls.Add(location.ToStringArray());
      }
      return lls;
    }

    /// <summary>
    /// Places heading markers along a path about every 10 km. It first sums the segment lengths in
    /// plain degree units, then derives distanceStep, kilometres per degree, as route km divided by
    /// that sum, using 100 km when the known distance is missing or at most 100.
    /// </summary>
    private void PolyLineToHistoryPoints(LocationCollection data)
    {
      HistoryPoints = new ObservableCollection<MiniMapItem>();
      var d = 0d;
      for (int i = 1; i < data.Count; i++)
      {
        var prew = data[i - 1];
        var next = data[i];
        d += Math.Sqrt(Math.Pow(next.Longitude - prew.Longitude, 2) + Math.Pow(next.Latitude - prew.Latitude, 2));
      }
      int iStep = 1;
      double distance = 0;
      // Example: a 500 km route whose segments add up to 5 degrees gives 100 km per degree, so a
      // marker is added each time the segments walked since the last marker exceed 0.1 degree,
      // about 10 km.
      double distanceStep = 100 / d; //100 km
      if (routeResponseResultSummaryDistance > 100) { distanceStep = routeResponseResultSummaryDistance.Value / d; }
      for (int i = 1; i < data.Count; i += iStep)
      {
        var prew = data[i - 1];
        var next = data[i];
        var item = new MiniMapItem();
        item.Location = new Location(next.Latitude, next.Longitude);
        item.BaseZoomLevel = 14;
        item.ZoomRange = new ZoomRange(10, 25);
        // Equal neighbours get no heading, since their segment length would be zero in the
        // division below.
        if (next != prew)
        {
          // Heading is the angle from north in whole degrees: acos of the latitude change over the
          // segment length gives 0 to 180, and westward moves are mirrored. Example: straight east
          // gives 90, straight west 90 mirrored to 270, straight south 180.
          item.Heading = (long)(Math.Acos((next.Latitude - prew.Latitude) / (Math.Sqrt(Math.Pow(next.Longitude - prew.Longitude, 2) + Math.Pow(next.Latitude - prew.Latitude, 2)))) * 180 / Math.PI);
          if (next.Longitude < prew.Longitude) { item.Heading = 360 - item.Heading; }
        }
        distance += Math.Sqrt(Math.Pow(next.Longitude - prew.Longitude, 2) + Math.Pow(next.Latitude - prew.Latitude, 2));
        // A marker is kept only once the walked distance passes 10 km, and the counter then
        // restarts; points in between are dropped, and the first point is never a marker because
        // the loop starts at index 1.
        if (distance * distanceStep > 10)
        {
          HistoryPoints.Add(item);
          distance = 0;
        }
      }
      this.MiniMap.HistoryPoints = HistoryPoints;
    }

    /// <summary>
    /// Every panel names its title label ViaLabel, including From and To, so this recolors the
    /// title of any panel.
    /// </summary>
    private void SetForegroundOf(Grid grid, Brush color)
    {
      var label = FindChild<Label>(grid, "ViaLabel");
      label.Foreground = color;
    }

    /// <summary>
    /// Builds one way-point panel: a title row with an optional remove button, latitude and
    /// longitude inputs, and a crosshair button for picking the point on the map. The grid's Name
    /// identifies the panel for the map click that follows the crosshair.
    /// </summary>
    private void AddRoutePointPanel(string title, string name, bool isRemoveable, double? latitude, double? longitude, DropType dropType)
    {
      var routePointGrid = new Grid()
      {
        Name = name,
        Width = 250,
        Background = new SolidColorBrush() { Color = Colors.Black, Opacity = 0.6 },
        HorizontalAlignment = HorizontalAlignment.Left,
        VerticalAlignment = VerticalAlignment.Top,
        Margin = new Thickness(1),
        Opacity = settingPanelOpacity
      };
      routePointGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
      routePointGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
      routePointGrid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(1, GridUnitType.Star) });
      routePointGrid.RowDefinitions.Add(new RowDefinition());
      routePointGrid.RowDefinitions.Add(new RowDefinition());
      routePointGrid.RowDefinitions.Add(new RowDefinition());
      routePointGrid.RowDefinitions.Add(new RowDefinition());

      var topHorizontalStackPanel = new StackPanel();
      topHorizontalStackPanel.Orientation = Orientation.Horizontal;

      var l1 = new Label() { Content = title, Foreground = this.settingPanelTextColor, FontWeight = this.settingPanelTextTitleFontWeight, Name = "ViaLabel" };
      topHorizontalStackPanel.Children.Add(l1);

      Grid.SetColumn(topHorizontalStackPanel, 0);
      Grid.SetRow(topHorizontalStackPanel, 0);
      Grid.SetColumnSpan(topHorizontalStackPanel, 3);
      routePointGrid.Children.Add(topHorizontalStackPanel);

      var l2 = new Label() { Content = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Latitude"), Foreground = this.settingPanelTextColor, FontWeight = this.settingPanelTextNormalFontWeight };
      Grid.SetColumn(l2, 0);
      Grid.SetRow(l2, 1);
      routePointGrid.Children.Add(l2);

      var l3 = new Label() { Content = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Longitude"), Foreground = this.settingPanelTextColor, FontWeight = this.settingPanelTextNormalFontWeight };
      Grid.SetColumn(l3, 0);
      Grid.SetRow(l3, 2);
      routePointGrid.Children.Add(l3);

      // FindLocation and RadMap_MapMouseClick look these inputs up by the names Latitude and
      // Longitude, so the names must stay as they are.
      var lat = new RadMaskedNumericInput() { Name = "Latitude", Culture = System.Globalization.CultureInfo.CurrentCulture, InputBehavior = InputBehavior.Insert, Mask = "#2.5", AutoFillNumberGroupSeparators = false, AllowSkipPlaceholders = true, AllowInvalidValues = false, IsLastPositionEditable = false, SelectionOnFocus = SelectionOnFocus.CaretToBeginning, TextMode = TextMode.PlainText, UpdateValueEvent = UpdateValueEvent.LostFocus, Margin = new Thickness(0, 0, 0, 5), MinWidth = 90, Value = latitude };
      lat.ValueChanged += MaskedLatitude_ValueChanged;
      Grid.SetColumn(lat, 1); Grid.SetRow(lat, 1);
      routePointGrid.Children.Add(lat);

      var lon = new RadMaskedNumericInput() { Name = "Longitude", Culture = System.Globalization.CultureInfo.CurrentCulture, InputBehavior = InputBehavior.Insert, Mask = "#2.5", AutoFillNumberGroupSeparators = false, AllowSkipPlaceholders = true, AllowInvalidValues = false, IsLastPositionEditable = false, SelectionOnFocus = SelectionOnFocus.CaretToBeginning, TextMode = TextMode.PlainText, UpdateValueEvent = UpdateValueEvent.LostFocus, Margin = new Thickness(0, 0, 0, 10), MinWidth = 90, Value = longitude };
      lon.ValueChanged += MaskedLongitude_ValueChanged;
      Grid.SetColumn(lon, 1); Grid.SetRow(lon, 2);
      routePointGrid.Children.Add(lon);

      var p = new System.Windows.Shapes.Path() { Data = Application.Current.Resources["Crosshair"] as StreamGeometry, Fill = Application.Current.Resources["IconBrush"] as SolidColorBrush, Stretch = Stretch.Uniform };
      var b = new Button() { Width = 25, Height = 25, Content = p };
      Grid.SetColumn(b, 2); Grid.SetRow(b, 2); Grid.SetRowSpan(b, 2);
      routePointGrid.Children.Add(b);
      // The closure passes the panel's name rather than its index, because RadMap_MapMouseClick
      // finds the panel by name when the click arrives.
      b.Click += (s, e) =>
      {
        BtnCrosshair_Click(s, e, routePointGrid.Name);
      };

      // Only manual via stops can be removed; From, To and parcel stops get no remove button.
      if (isRemoveable && dropType == DropType.Manual)
      {
        var closeButton = new Button()
        {
          Style = LinkButtonStyle,
          Margin = new Thickness(5),
          Content = "X",
          FontWeight = settingPanelTextTitleFontWeight,
          VerticalAlignment = VerticalAlignment.Top,
          HorizontalAlignment = HorizontalAlignment.Left
        };
        topHorizontalStackPanel.Children.Add(closeButton);
        closeButton.Click += (sender, e) => BtnClosePanel_Click(sender, e, routePointGrid);
      }
      // The preview event fires before the inner inputs and buttons handle the press, so a click
      // anywhere on the panel selects it.
      routePointGrid.PreviewMouseLeftButtonDown += (sender, e) => SelectPanel_Click(sender, e, routePointGrid);

      // With fewer than two children the panel is appended; after that it goes before the last
      // child, which BuildPanelContainer makes the To panel. Example: From, To, then Via 1 gives
      // From, Via 1, To.
      if (this.PanelContainer.Children.Count < 2) { this.PanelContainer.Children.Add(routePointGrid); }
      else { this.PanelContainer.Children.Insert(this.PanelContainer.Children.Count - 1, routePointGrid); }
      // Parcel stops come from transport data, so their coordinate inputs and map pick are
      // disabled.
      if (dropType == DropType.Parcel)
      {
        b.IsEnabled = false; lat.IsEnabled = false; lon.IsEnabled = false;
      }
    }

    /// <summary>
    /// Panel and way point share an index, so the index taken from the panel before removal is the
    /// stop to drop.
    /// </summary>
    private void BtnClosePanel_Click(object sender, RoutedEventArgs e, Grid gridToRemove)
    {
      int index = PanelContainer.Children.IndexOf(gridToRemove);
      PanelContainer.Children.Remove(gridToRemove);
      WayPoints.RemoveAt(index);
    }

    /// <summary>
    /// Moves the highlight from the previously selected panel to this one and centers the map on
    /// its stop; a latitude of exactly 0, as on a new manual stop, does not move the map.
    /// </summary>
    private void SelectPanel_Click(object sender, RoutedEventArgs e, Grid gridToIndex)
    {
      SetForegroundOf(PanelContainer.Children[selectedWayPoint.Value] as Grid, settingPanelTextColor);
      selectedWayPoint = PanelContainer.Children.IndexOf(gridToIndex);
      SetForegroundOf(PanelContainer.Children[selectedWayPoint.Value] as Grid, settingSelectedPanelTextColor);

      if (WayPoints[selectedWayPoint.Value].Location.Latitude != 0)
      {
        RadMap.Center = new Location(WayPoints[selectedWayPoint.Value].Location.Latitude, WayPoints[selectedWayPoint.Value].Location.Longitude);
      }
    }

    private MouseRoutedEventHandler handler;
    /// <summary>
    /// Arms a one-shot pick, so the next map click writes its coordinates into the named panel. Any
    /// pending handler is detached first, so only one panel waits at a time, and the handler
    /// detaches itself and restores the arrow cursor after one click.
    /// </summary>
    private void BtnCrosshair_Click(object sender, RoutedEventArgs e, string name)
    {
      Mouse.OverrideCursor = System.Windows.Input.Cursors.Cross;

      if (handler != null) { RadMap.MapMouseClick -= handler; }
      handler = (ps, p) => { RadMap_MapMouseClick(ps, p, name); RadMap.MapMouseClick -= handler; Mouse.OverrideCursor = Cursors.Arrow; };

      RadMap.MapMouseClick += handler;
      this.RadMap.Focus();
    }

    /// <summary>
    /// Runs when a latitude input commits a value. A valid value copies both inputs of the panel
    /// into the matching stop and centers the map; an invalid one only tints the input pink and
    /// leaves the stop unchanged.
    /// </summary>
    private void MaskedLatitude_ValueChanged(object sender, Telerik.Windows.RadRoutedEventArgs e)
    {
      var m = sender as RadMaskedNumericInput;
      if (IsLatValid(m.Value))
      {
        m.Background = new SolidColorBrush(Colors.White);
        var loc = FindLocation((m.Parent) as Grid);
        // The value from the edited panel is written to the stop that owns the edited input.
        int index = PanelContainer.Children.IndexOf((m.Parent) as Grid);
        // The bounds check skips panels that have no matching stop.
        if (index < WayPoints.Count && index >= 0) { WayPoints[index].Location = new Location(loc.Latitude, loc.Longitude); }
        RadMap.Center = loc;
        MiniMap.WayPoints = WayPoints;
      }
      else { m.Background = new SolidColorBrush(Colors.LightPink); }
    }

    private void MaskedLongitude_ValueChanged(object sender, Telerik.Windows.RadRoutedEventArgs e)
    {
      var m = sender as RadMaskedNumericInput;
      if (IsLonValid(m.Value))
      {
        m.Background = new SolidColorBrush(Colors.White);
        var loc = FindLocation((m.Parent) as Grid);
        int index = PanelContainer.Children.IndexOf((m.Parent) as Grid);
        if (index < WayPoints.Count && index >= 0) { WayPoints[index].Location = new Location(loc.Latitude, loc.Longitude); }
        RadMap.Center = loc;
        MiniMap.WayPoints = WayPoints;
      }
      else { m.Background = new SolidColorBrush(Colors.LightPink); }
    }

    /// <summary>
    /// Accepts latitudes strictly between -64.9 and 84.9; a null value makes both comparisons
    /// false, so it counts as invalid. Example: 85.0 fails, 48.5 passes.
    /// </summary>
    private bool IsLatValid(double? lat)
    {
      return lat < 84.9 && lat > -64.9;
    }

    /// <summary>
    /// Accepts longitudes strictly between -179.9 and 179.9; null counts as invalid.
    /// </summary>
    private bool IsLonValid(double? lon)
    {
      return lon < 179.9 && lon > -179.9;
    }

    /// <summary>
    /// Reads both inputs of a panel; both must hold a value, since each is unwrapped with .Value.
    /// </summary>
    private Location FindLocation(Grid routePointGrid)
    {
      var latitude = FindChild<RadMaskedNumericInput>(routePointGrid, "Latitude");
      var longitude = FindChild<RadMaskedNumericInput>(routePointGrid, "Longitude");
      return new Location(latitude.Value.Value, longitude.Value.Value);
    }

    /// <summary>
    /// Handles the one-shot crosshair click: fills the named panel's inputs from the clicked point,
    /// centers the map there and updates the stop at that panel's index.
    /// </summary>
    private void RadMap_MapMouseClick(object sender, MapMouseRoutedEventArgs e, string name)
    {
      var stackPanel = FindChild<Grid>(this.PanelContainer, name);
      var latitude = FindChild<RadMaskedNumericInput>(stackPanel, "Latitude");
      var longitude = FindChild<RadMaskedNumericInput>(stackPanel, "Longitude");
      latitude.Value = e.Location.Latitude;
      longitude.Value = e.Location.Longitude;
      RadMap.Center = e.Location;
      int index = this.PanelContainer.Children.IndexOf(stackPanel);
      var item = this.WayPoints[index];
      var loc = FindLocation(stackPanel);
      item.Location = loc;
      // Removing and reinserting the same item at its index makes the observable list raise remove
      // and add notifications, so listeners see the changed location.
      WayPoints.RemoveAt(index);
      WayPoints.Insert(index, item);
    }

    /// <summary>
    /// Depth-first search of the visual tree for the first element of type T with the given Name,
    /// or the first T of any name when childName is empty. A T whose name does not match is skipped
    /// without looking inside it, while children of other types are searched recursively. Returns
    /// null when nothing matches or parent is null.
    /// </summary>
    private T FindChild<T>(DependencyObject parent, string childName)
       where T : DependencyObject
    {
      if (parent == null) return null;
      T foundChild = null;

      int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
      for (int i = 0; i < childrenCount; i++)
      {
        var child = VisualTreeHelper.GetChild(parent, i);
        var childType = child as T;
        if (childType == null)
        {
          foundChild = FindChild<T>(child, childName); if (foundChild == null) continue; else { break; }
        }
        else if (!string.IsNullOrEmpty(childName))
        {
          var frameworkElement = child as FrameworkElement;
          if (frameworkElement == null || frameworkElement.Name != childName) continue;
          else { foundChild = (T)child; break; }
        }
        else
        {
          foundChild = (T)child; break;
        }
      }
      return foundChild;
    }

    /// <summary>
    /// Replaces the summary labels with a distance line in km and a time line.
    /// </summary>
    private void AddTollInfoPanel(string distanceInKm, string timeSpanStr)
    {
      TollInfoPanel.Children.Clear();
      var distance = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Distance");
      var time = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:Time");
      var routeDistanceLabel = new Label() { Content = string.Format("{0}: {1} km", distance, distanceInKm), Foreground = this.settingPanelTextColor };
      var routeTimeLabel = new Label() { Content = string.Format("{0}: {1}", time, timeSpanStr), Foreground = this.settingPanelTextColor };
      TollInfoPanel.Children.Add(routeDistanceLabel);
      TollInfoPanel.Children.Add(routeTimeLabel);
    }

    /// <summary>
    /// Fits the map view to a path. The first point seeds both corners; later non-empty points push
    /// minPoint to the largest latitude and longitude and maxPoint to the smallest, giving the
    /// bounding box. A box with no area, as for a single point, is replaced by a 0.001 degree
    /// square centered on its north-west corner, and an empty path leaves the default LocationRect.
    /// </summary>
    private void SetBestView(LocationCollection points)
    {
      LocationRect extremumLocations = new LocationRect();
      Location minPoint = new Location(0, 0);
      Location maxPoint = new Location(0, 0);
      Size padding = new Size(0.001, 0.001);

      foreach (var point in points)
      {
        if (minPoint == new Location(0, 0)) { minPoint = point; } else if (!point.IsEmpty) { minPoint.Latitude = Math.Max(minPoint.Latitude, point.Latitude); minPoint.Longitude = Math.Max(minPoint.Longitude, point.Longitude); }
        if (maxPoint == new Location(0, 0)) { maxPoint = point; } else if (!point.IsEmpty) { maxPoint.Latitude = Math.Min(maxPoint.Latitude, point.Latitude); maxPoint.Longitude = Math.Min(maxPoint.Longitude, point.Longitude); }

        if (!minPoint.IsEmpty && !maxPoint.IsEmpty)
        {
          extremumLocations = new LocationRect(minPoint, maxPoint);
          if (extremumLocations.IsEmpty)
          {
            extremumLocations = new LocationRect(new Location(extremumLocations.North + padding.Height / 2, extremumLocations.West - padding.Width / 2), new Location(extremumLocations.North - padding.Height / 2, extremumLocations.West + padding.Width / 2));
          }
        }
      }
      this.RadMap.SetView(extremumLocations);
    }

    /// <summary>
    /// Restricts deserialization of stored route blobs to List&lt;string[]&gt;, string[] and
    /// string; any other type, or a name that does not resolve, throws SerializationException and
    /// stops the load.
    /// </summary>
    private sealed class RouteSerializationBinder : SerializationBinder
    {
      public override Type BindToType(string assemblyName, string typeName)
      {
        var type = Type.GetType(typeName + ", " + assemblyName);
        if (type == typeof(List<string[]>) || type == typeof(string[]) || type == typeof(string)) { return type; }
        throw new SerializationException("Unexpected type in stored route data: " + typeName);
      }
    }

    #endregion
    /// <summary>
    /// Only route results are handled; other action types reach this handler and are ignored.
    /// </summary>
    private void MapAction_MapActionFinish(object sender, MapActionEventArgs e)
    {
      if (e.MapActionType == MapActionTypeEnum.Route) { ShowRouteMethod(e); }
    }
    /// <summary>
    /// Shows a computed route: formats and stores duration and distance when a duration is present,
    /// keeps the path for saving, draws it as a red line, fits the view and rebuilds the history
    /// markers. Without a duration the previous distance and time stay in place and the toll panel
    /// is not refreshed.
    /// </summary>
    private void ShowRouteMethod(MapActionEventArgs e)
    {
      var d = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:DayShort");
      var h = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:HourShort");
      var m = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MinuteShort");
      var s = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:SecondShort");

      if (e.Duration.HasValue)
      {
        string timeSpanStr = string.Empty;
        if (e.Duration.Value.Days > 0)
        {
          timeSpanStr = string.Format(@"{0}" + d + " {1:D2}" + h + ":{2:D2}" + m + ":{3:D2}" + s, e.Duration.Value.Days, e.Duration.Value.Hours, e.Duration.Value.Minutes, e.Duration.Value.Seconds);
        }
        else
        {
          timeSpanStr = string.Format(@"{0:D2}" + h + ":{1:D2}" + m + ":{2:D2}" + s, e.Duration.Value.Hours, e.Duration.Value.Minutes, e.Duration.Value.Seconds);
        }
        this.AddTollInfoPanel(string.Empty + e.Distance, timeSpanStr);
        // Stored here so that OnSaveTransport writes them and PolyLineToHistoryPoints, called
        // below, scales markers by the new distance; the cast drops fractional seconds, so 3600.7
        // s is kept as 3600.
        this.routeResponseResultSummaryDistance = (double?)e.Distance;
        this.routeResponseResultSummaryTimeInSeconds = (long?)e.Duration.Value.TotalSeconds;
      }

      var polyLineData = e.RoutePath;
      this.routeResponseResultRoutePathPoints = e.RoutePath.Points;
      polyLineData.ShapeFill = new MapShapeFill()
      {
        Stroke = new SolidColorBrush(Colors.Red),
        StrokeThickness = 2,
      };
      this.RouteLayer.Items.Add(polyLineData);

      this.SetBestView(polyLineData.Points);
      this.PolyLineToHistoryPoints(polyLineData.Points);
    }
  }
}
