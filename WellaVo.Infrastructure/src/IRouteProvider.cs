/*
 * Internal routing contract: a route between two Telerik map locations, with a draw-only flag and
 * optional request id, reports through RoutingCompleted.
 */
using System;
using Telerik.Windows.Controls.Map;

namespace WellaVo.Infrastructure
{
    internal interface IRouteProvider
    {
        event EventHandler<RoutingCompletedEventArgs> RoutingCompleted;

        void Initialize();

        void CalculateRoute(Location from, Location to, bool isDrawRouteOnly, object requestId = null);

        RouteResponse GetData(object routeData);
    }
}
