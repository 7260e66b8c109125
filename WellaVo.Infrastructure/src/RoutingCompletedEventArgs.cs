/*
 * Carries the route response of a finished routing request to event handlers. RouteData can be
 * replaced after construction.
 */
using Telerik.Windows.Controls.Map;

namespace WellaVo.Infrastructure
{
    public class RoutingCompletedEventArgs
    {
        public RoutingCompletedEventArgs(RouteResponse routeData)
        {
            RouteData = routeData;
        }

        public RouteResponse RouteData { get; set; }
    }
}
