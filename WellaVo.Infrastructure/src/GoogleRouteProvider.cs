namespace WellaVo.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Media;
    using Newtonsoft.Json.Linq;
    using Telerik.Windows.Controls.Map;

    /// <summary>
    /// Google directions provider: the driving route through the given points, its length, time
    /// and line.
    /// </summary>
    public class GoogleRouteProvider : RouteProviderBase
    {
        public override void Initialize()
        {
        }

        public override void CalculateRoute(Location from, Location to, bool isDrawRouteOnly, object requestId = null)
        {
            this.CallApi(new List<Location> { from, to }, isDrawRouteOnly, requestId);
        }

        public override void CalculateRoute(LocationCollection wayPoints, object requestId = null)
        {
            // The list is taken now, so points added to or removed from the collection later do
            // not reach this request.
            this.CallApi(wayPoints.ToList(), false, requestId);
        }

        /// <summary>
        /// Reads the first route of a directions answer: the legs' metres and seconds summed, and
        /// the overview line decoded.
        /// </summary>
        public override RouteResponse GetData(object routeData)
        {
            // A missing or empty routes array, as with ZERO_RESULTS, gives an error response
            // instead of an exception.
            var route = ((JObject)routeData)["routes"]?.FirstOrDefault();
            if (route == null)
            {
                return new RouteResponse { ErrorMessage = "No route found." };
            }

            var legs = route["legs"].ToList();
            return new RouteResponse
            {
                Distance = legs.Sum(x => (decimal)x["distance"]["value"]) / 1000.0m,
                Duration = TimeSpan.FromSeconds(legs.Sum(x => (double)x["duration"]["value"])),
                RouteLine = new PolylineData
                {
                    ShapeFill = new MapShapeFill { Stroke = new SolidColorBrush(Colors.Red), StrokeThickness = 2d },
                    Points = GoogleApi.DecodePolyline((string)route["overview_polyline"]["points"]),
                },
            };
        }

        /// <summary>
        /// async void: every failure becomes an error response, so the routing event is raised on
        /// success and failure alike.
        /// </summary>
        private async void CallApi(List<Location> points, bool isDrawRouteOnly, object requestId)
        {
            RouteResponse response;
            try
            {
                // An empty point list makes First throw; the catch turns that into an error
                // response.
                var parameters = new Dictionary<string, string>
                {
                    { "origin", GoogleApi.ToText(points.First()) },
                    { "destination", GoogleApi.ToText(points.Last()) },
                };
                // Points between first and last become '|'-separated waypoints, e.g. five points
                // give three waypoints.
                if (points.Count > 2)
                {
                    parameters["waypoints"] = string.Join("|", points.Skip(1).Take(points.Count - 2).Select(GoogleApi.ToText));
                }

                response = this.GetData(await GoogleApi.GetAsync(ValteMexSettings.GoogleRouteApiUrls, ValteMexSettings.GoogleDirectionsApiKey, parameters));
            }
            catch (Exception e)
            {
                response = new RouteResponse { ErrorMessage = e.Message };
            }

            response.IsDrawRouteOnly = isDrawRouteOnly;
            // The request id goes back unchanged, so a listener can match the answer to its call.
            response.RequestId = requestId;
            this.OnRoutingCompleted(new RoutingCompletedEventArgs(response));
        }
    }
}
