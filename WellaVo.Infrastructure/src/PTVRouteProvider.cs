/*
 * Calculates truck routes through the XRoute client. Both CalculateRoute overloads turn map
 * locations into navigation waypoints in order and pass them to CallApi. CallApi sends one
 * synchronous calculateExtendedRoute request with fixed vehicle, result and geometry options. It
 * converts the reply with GetData, tags it with the caller's requestId and raises
 * OnRoutingCompleted, on success and on failure alike. GetData scales the distance, converts the
 * time into a TimeSpan and decodes the WKB geometry into a red polyline. Initialize must run first
 * to set credentials, the endpoint address, message limits and timeouts.
 */
using GisSharpBlog.NetTopologySuite.IO;
using WellaVo.Data.XRoute;
using System;
using System.Collections.Generic;
using System.Data.Entity.Core;
using System.Linq;
using System.ServiceModel;

using Telerik.Windows.Controls.Map;

using Point = WellaVo.Data.XRoute.Point;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// PTV route calculating provider.
    /// </summary>
    public class PTVRouteProvider : RouteProviderBase
    {
        private XRouteWSClient routeClient;
        /// <summary>
        /// A single reader is created with the provider and reused for every decoded route.
        /// </summary>
        private WKBReader wkbReader = new WKBReader();

        /// <summary>
        /// Calculates the route between 2 points.
        /// </summary>
        /// <returns>The route.</returns>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        public override void CalculateRoute(Location from, Location to, bool isDrawRouteOnly, object requestId = null)
        {
            Point fromPoint = new Point
            {
                point = new PlainPoint
                {
                    x = from.Longitude,
                    y = from.Latitude,
                }
            };

            // Each waypoint holds one coordinate and uses the navigation link type, so the service
            // joins it to the road network.
            WaypointDesc fromPointDesc = new WaypointDesc
            {
                wrappedCoords = new[] { fromPoint },
                linkType = LinkType.LINKTYPE_NAV
            };

            Point toPoint = new Point
            {
                point = new PlainPoint
                {
                    x = to.Longitude,
                    y = to.Latitude,
                }
            };

            WaypointDesc toPointDesc = new WaypointDesc
            {
                wrappedCoords = new[] { toPoint },
                linkType = LinkType.LINKTYPE_NAV
            };
            // The order sets the direction: the route runs from the first entry to the second.
            WaypointDesc[] wps = new WaypointDesc[2] { fromPointDesc,toPointDesc };
            CallApi(wps, requestId);   
        }

        /// <summary>
        /// Calculates the route by multiple points.
        /// </summary>
        /// <param name="wayPoints">Way points.</param>
        public override void CalculateRoute(LocationCollection wayPoints, object requestId = null)
        {
            // Waypoints keep the collection's order, and the route visits them in that sequence.
            var locationPoints = new List<WaypointDesc>();
            foreach (var wayPoint in wayPoints)
            {
                var point = new Point
                {
                    point = new PlainPoint
                    {
                        x = wayPoint.Longitude,
                        y = wayPoint.Latitude,
                    }
                };

                var waypointDesc = new WaypointDesc
                {
                    wrappedCoords = new[] { point },
                    linkType = LinkType.LINKTYPE_NAV
                };
                locationPoints.Add(waypointDesc);
            }
            CallApi(locationPoints.ToArray(), requestId);
        }

        /// <summary>
        /// Gets the route data.
        /// </summary>
        /// <returns>The data.</returns>
        /// <param name="routeData">Route data.</param>
        public override RouteResponse GetData(object routeData)
        {
            // The object is cast with as, so this conversion expects the ExtendedRoute that
            // CallApi passes in.
            var response = new RouteResponse();
            var data = routeData as ExtendedRoute;

            // The raw distance is divided by 1000. For example, 12345 becomes 12.345.
            response.Distance = (decimal)data.route.info.distance / 1000.0m;
            // The route time is read as seconds. For example, 5400 becomes 1 h 30 min.
            response.Duration = TimeSpan.FromSeconds(data.route.info.time);
            response.RouteLine = new PolylineData
            {
                ShapeFill = new MapShapeFill
                {
                    Stroke = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red),
                    StrokeThickness = 2d
                }
            };

            // Points are built only when the reply carries WKB bytes; otherwise RouteLine.Points
            // stays unset.
            if (data.route.polygon.wkb.Any())
            {
                // This decodes the WKB that CallApi requested through the ResponseGeometry context
                // property.
                var coordinates = wkbReader.Read(data.route.polygon.wkb).Coordinates.ToList();
                response.RouteLine.Points = new LocationCollection();
                foreach (var coor in coordinates)
                {
                    // The Location constructor takes latitude first, so Y comes before X.
                    response.RouteLine.Points.Add(new Location(coor.Y, coor.X));
                }
            }
            return response;
        }

        /// <summary>
        /// Initialize the provider.
        /// </summary>
        public override void Initialize()
        {
            string username = ValteMexSettings.XServerUserName;
            string passowrd = ValteMexSettings.XServerPassword;
            var url = ValteMexSettings.XServerXRouteUrl;
            routeClient = new XRouteWSClient();
            routeClient.ClientCredentials.UserName.UserName = username;
            routeClient.ClientCredentials.UserName.Password = passowrd;

            // The endpoint address from settings replaces the configured one, so the client must
            // be created before this line.
            routeClient.Endpoint.Address = new EndpointAddress(url);
            // The binding is raised to 4 MiB for received messages and per read, which leaves room
            // for large detailed route geometries.
            var binding = routeClient.Endpoint.Binding as BasicHttpBinding;
            // Sets message size and timeout values for the WCF call
            binding.MaxReceivedMessageSize = 4194304;
            binding.ReaderQuotas.MaxBytesPerRead = 4194304;
            // Send and receive each time out after 10 seconds; a timeout surfaces as an exception
            // that CallApi turns into ErrorMessage.
            routeClient.Endpoint.Binding.SendTimeout = TimeSpan.FromMilliseconds(10000);
            routeClient.Endpoint.Binding.ReceiveTimeout = TimeSpan.FromMilliseconds(10000);
        }

        private void CallApi(WaypointDesc[] waypointDescs, object requestId)
        {
            // polygon = true requests the route geometry that GetData turns into the polyline.
            var resultOption = new ResultListOptions
            {
                polygon = true,
                detailLevel = DetailLevel.HIGHLEVEL_POST_OFFICE
            };
            var context = new CallerContext
            {
                wrappedProperties = new[]
                {
                    new CallerContextProperty()
                    {
                        key = "CoordFormat",
                        value = "OG_GEODECIMAL",
                    },
                    new CallerContextProperty()
                    {
                        key = "ResponseGeometry",
                        value = "WKB",
                    }
                }
            };

            // Every route uses the same vehicle profile: the given vehicle code, a 15000 kg gross
            // weight and the given emission class. It also sets all-euro and detailed toll costs.
            var vehicleOption = new CountryInfoVehicleOptions
            {
                allEuro = true,
                detailedTollCosts = true,
                wrappedOptions = new[]
                {
                    new VehicleOption()
                    {
                        parameter = VehicleParameter.VEHPARAMETER_VEHCODE,
                        value = "TRU"

                    },
                    new VehicleOption()
                    {
                        parameter =  VehicleParameter.VEHPARAMETER_GROSS_WEIGHT_IN_KG,
                        value = "15000"
                    },
                  new VehicleOption()
                    {
                        parameter =  VehicleParameter.VEHPARAMETER_EU_EMISSION_CLASS,
                        value = "EURO_4"
                    }
                }
            };
            RouteResponse response;
            try
            {
                // This call blocks until the service replies or times out, and GetData runs inside
                // the same try block.
                var extendedRoute = routeClient.calculateExtendedRoute(
                   waypointDescs,
                   null,
                   null,
                   resultOption,
                   vehicleOption,
                   context);
                response = GetData(extendedRoute);
            }
            catch (Exception e)
            {
                // Any exception, whether from the service or from the conversion, becomes a
                // response that carries only its message.
                response = new RouteResponse
                {
                    ErrorMessage = e.Message
                };
            }

            // The caller's requestId is copied onto the response on both paths, so listeners can
            // match the reply to the request that caused it.
            response.RequestId = requestId;
            OnRoutingCompleted(new RoutingCompletedEventArgs(response));
        }
    }
}
