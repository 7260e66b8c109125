/*
 * Abstract base for route calculators, either between two points or along waypoints. A subclass
 * reports each finished route by calling OnRoutingCompleted, which raises RoutingCompleted. The
 * requestId lets callers match answers to requests.
 */
namespace WellaVo.Infrastructure
{
    using System;
    using Telerik.Windows.Controls.Map;

    /// <summary>
    /// Base of the route providers; the result arrives through RoutingCompleted.
    /// </summary>
    public abstract class RouteProviderBase : IRouteProvider
    {
        public event EventHandler<RoutingCompletedEventArgs> RoutingCompleted;

        public abstract void Initialize();

        public abstract void CalculateRoute(Location from, Location to, bool isDrawRouteOnly, object requestId = null);

        public abstract void CalculateRoute(LocationCollection wayPoints, object requestId = null);

        public abstract RouteResponse GetData(object routeData);

        protected virtual void OnRoutingCompleted(RoutingCompletedEventArgs e)
        {
            this.RoutingCompleted?.Invoke(this, e);
        }
    }
}
