using Telerik.Windows.Controls.Map;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    using System;
    using System.Collections.Generic;

    public class MapAction
    {
        /// <summary>
        /// Occurs when [map action finish].
        /// </summary>
        public event EventHandler<MapActionEventArgs> MapActionFinish;

        /// <summary>
        /// The map services setting read at login.
        /// </summary>
        public static string Provider
        {
            get { return ValteMexSettings.MapServicesProvider; }
            set { ValteMexSettings.MapServicesProvider = value; }
        }

        public bool IsBusy { get; set; }

        private RouteProviderBase routeProviderBase;

        private ReverseGeocodingProviderBase reverseGeocodingProviderBase;

        private SearchAddressProviderBase SearchgeocodingProviderBase;

        private GeocodingProviderBase geocodeProviderBase;

        /// <summary>
        /// Initializes a new instance of the <see cref="MapAction"/> class.
        /// </summary>
        public MapAction()
        {
            switch (Provider.ToLower())
            {
                case "google":
                    this.routeProviderBase = new GoogleRouteProvider();
                    this.reverseGeocodingProviderBase = new GoogleReverseGeocodeProvider();
                    this.SearchgeocodingProviderBase = new GoogleSearchProvider();
                    this.geocodeProviderBase = new GoogleGeocodingProvider();
                    break;
                case "ptv":
                    this.routeProviderBase = new PTVRouteProvider();
                    this.reverseGeocodingProviderBase = new PTVReverseGeocodeProvider();
                    this.SearchgeocodingProviderBase = new PTVSearchProvider();
                    this.geocodeProviderBase = new PTVGeocodingProvider();
                    break;
            }

            if (this.geocodeProviderBase != null)
            {
                this.geocodeProviderBase.Initialize();
                this.geocodeProviderBase.GeocodingCompleted += this.GeocodeProviderBase_GeocodingCompleted;
            }

            this.reverseGeocodingProviderBase.Initialize();
            this.reverseGeocodingProviderBase.ReverseGeocodingCompleted += this.ReverseGeocodingProviderBase_ReverseGeocodingCompleted;

            this.routeProviderBase.Initialize();
            this.routeProviderBase.RoutingCompleted += this.RouteProvider_RoutingCompleted;

            this.SearchgeocodingProviderBase.Initialize();
            this.SearchgeocodingProviderBase.SearchCompleted += this.GeocodingProviderBase_SearchCompleted;
        }

        private void GeocodeProviderBase_GeocodingCompleted(object sender, ReverseGeocodingEventArgs e)
        {
            this.IsBusy = false;
            ReverseGeocodingResponse data = this.geocodeProviderBase.GetGeocodeData();

            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                this.SendMessage(new Exception(data.ErrorMessage));
                return;
            }

            MapActionEventArgs eventArgs = this.GetEventArgs(MapActionTypeEnum.Geocoding, e.WayType);
            eventArgs.GeocodeResults = new List<ApiAddress>();
            if (data.Addresses != null)
            {
                eventArgs.GeocodeResults.AddRange(data.Addresses);
                this.OnMapActionFinish(eventArgs);
            }
            else
            {
                this.SendMessage(new Exception("Address not found."));
            }
        }

        private void GeocodingProviderBase_SearchCompleted(object sender, EventArgs e)
        {
            SearchResponse geocodeResponce = this.SearchgeocodingProviderBase.GetData();
            MapActionEventArgs eventArgs = this.GetEventArgs(MapActionTypeEnum.Geocoding);
            eventArgs.GeocodeResults = geocodeResponce.Addesses;
            eventArgs.Error = geocodeResponce.Error;
            this.IsBusy = false;
            this.OnMapActionFinish(eventArgs);
        }

        private void ReverseGeocodingProviderBase_ReverseGeocodingCompleted(object sender, ReverseGeocodingEventArgs e)
        {
            this.IsBusy = false;
            ReverseGeocodingResponse data = this.reverseGeocodingProviderBase.GetData(null);
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                this.SendMessage(new Exception(data.ErrorMessage));
                return;
            }

            MapActionEventArgs eventArgs = this.GetEventArgs(MapActionTypeEnum.ReverseGeocoding, e.WayType);
            eventArgs.GeocodeResults = new List<ApiAddress>();
            if (data.Address != null)
            {
                eventArgs.GeocodeResults.Add(data.Address);
                this.OnMapActionFinish(eventArgs);
            }
            else
            {
                this.SendMessage(new Exception("Address not found."));
            }
        }

        /// <summary>
        /// Not available message
        /// </summary>
        /// <param name="exception">The exception.</param>
        private void SendMessage(Exception exception = null)
        {
            if (exception == null)
            {
                exception = new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:MapServiceIsBusy"));
            }

            MapActionEventArgs eventArgs = this.GetEventArgs(MapActionTypeEnum.Error, null, null, null, null, exception);
            this.OnMapActionFinish(eventArgs);
        }

        /// <summary>
        /// Raises the <see cref="E:MapActionFinish" /> event.
        /// </summary>
        /// <param name="e">The <see cref="MapActionEventArgs"/> instance containing the event data.</param>
        private void OnMapActionFinish(MapActionEventArgs e)
        {
            if (this.MapActionFinish != null)
            {
                this.MapActionFinish(this, e);
            }
        }

        /// <summary>
        /// Gets the event arguments.
        /// </summary>
        /// <param name="mapActionType">Type of the map action.</param>
        /// <param name="wayType">Type of the way.</param>
        /// <param name="routePath">The route path.</param>
        /// <param name="distance">The distance.</param>
        /// <param name="duration">The duration.</param>
        /// <param name="error">The error.</param>
        /// <param name="isDrawRouteOnly">if set to <c>true</c> [is draw route only].</param>
        /// <param name="requestId">The request id.</param>
        /// <returns>
        /// The <see cref="MapActionEventArgs"/>.
        /// </returns>
        private MapActionEventArgs GetEventArgs(MapActionTypeEnum mapActionType, LocationWayTypeEnum? wayType = null, PolylineData routePath = null, decimal? distance = null, TimeSpan? duration = null, Exception error = null, bool isDrawRouteOnly = false, object requestId = null)
        {
            MapActionEventArgs eventArgs = null;

            switch (mapActionType)
            {
                case MapActionTypeEnum.Error:
                    eventArgs = new MapActionEventArgs(mapActionType);
                    eventArgs.Error = error;
                    break;
                case MapActionTypeEnum.Geocoding:
                case MapActionTypeEnum.ReverseGeocoding:
                    if (wayType != null)
                    {
                        eventArgs = new MapActionEventArgs(mapActionType, wayType.Value);
                    }
                    else
                    {
                        eventArgs = new MapActionEventArgs(mapActionType);
                    }

                    break;
                case MapActionTypeEnum.Route:
                    eventArgs = new MapActionEventArgs(MapActionTypeEnum.Route, routePath, distance.Value, duration.Value, requestId);
                    eventArgs.IsDrawRouteOnly = isDrawRouteOnly;
                    break;
            }

            return eventArgs;
        }

        /// <summary>
        /// Finds the route.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        /// <param name="isDrawRouteOnly">if set to <c>true</c> [is draw route only].</param>
        /// <param name="requestId">The request id.</param>
        public void FindRoute(Location from, Location to, bool isDrawRouteOnly = false, object requestId = null)
        {
            if (this.IsBusy)
            {
                this.SendMessage();
            }
            else
            {
                this.IsBusy = true;
                this.routeProviderBase.CalculateRoute(from, to, isDrawRouteOnly, requestId);
            }            
        }

        /// <summary>
        /// Finds the route.
        /// </summary>
        /// <param name="wayPoints">The location list.</param>
        public void FindRoute(LocationCollection wayPoints)
        {
            if (this.IsBusy)
            {
                this.SendMessage();
            }
            else
            {
                this.IsBusy = true;
                this.routeProviderBase.CalculateRoute(wayPoints, null);
            }   
        }

        /// <summary>
        /// Handles the RoutingCompleted event of the RouteProvider control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutingCompletedEventArgs"/> instance containing the event data.</param>
        private void RouteProvider_RoutingCompleted(object sender, RoutingCompletedEventArgs e)
        {
            this.IsBusy = false;
            RouteResponse routeData = e.RouteData;
            MapActionEventArgs eventArgs;
            if (!string.IsNullOrEmpty(routeData.ErrorMessage))
            {
                eventArgs = new MapActionEventArgs(MapActionTypeEnum.Error);
                eventArgs.Error = new Exception(routeData.ErrorMessage);
            }
            else
            {
                decimal distance = routeData.Distance;
                TimeSpan duration = routeData.Duration;
                eventArgs = this.GetEventArgs(MapActionTypeEnum.Route, null, routeData.RouteLine, distance, duration, null, false, routeData.RequestId);
            }

            eventArgs.IsDrawRouteOnly = routeData.IsDrawRouteOnly;
            this.OnMapActionFinish(eventArgs);
        }

        /// <summary>
        /// Reverse geocode address
        /// </summary>
        /// <param name="latitude">The latitude.</param>
        /// <param name="longitude">The longitude.</param>
        public void ReverseGeocodeAddress(decimal latitude, decimal longitude)
        {
            Location location = new Location((double)latitude, (double)longitude);
            this.ReverseGeocodeAddress(location, LocationWayTypeEnum.To);
        }

        /// <summary>
        /// Reverse geocode address
        /// </summary>
        /// <param name="location">The location.</param>
        /// <param name="wayType">Type of the way.</param>
        public void ReverseGeocodeAddress(Location location, LocationWayTypeEnum wayType)
        {
            if (this.IsBusy)
            {
                this.SendMessage();
            }
            else
            {
                this.reverseGeocodingProviderBase.ReverseGeocodingAsync(location, wayType);
            }           
        }

        public void ReverseGeocodeAddress(MapAssetItem mapItem)
        {
                this.reverseGeocodingProviderBase.ReverseGeocodingAsync(mapItem);
        }

        /// <summary>
        ///  Geocode address
        /// </summary>
        /// <param name="address">The address.</param>
        public void GeocodeAddress(string address)
        {
            this.GeocodeAddress(address, LocationWayTypeEnum.To);
        }
        
        /// <summary>
        /// Geocodes the address.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <param name="wayType">Type of the way.</param>
        public void GeocodeAddress(string address, LocationWayTypeEnum wayType)
        {
            if (this.IsBusy)
            {
                this.SendMessage();
            }
            else
            {
                if (this.geocodeProviderBase != null)
                {
                    this.geocodeProviderBase.GeocodingAsync(address, wayType);
                }
                else
                {
                    this.SearchgeocodingProviderBase.Search(address, wayType);
                }
            }
        }
    }
}
