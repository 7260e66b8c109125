/*
 * Carries the result of a map action to event handlers, and every constructor sets the action
 * type. The other constructors add either a computed route (path, distance, duration, request id)
 * or a way type, and the other properties are left for callers to fill through their setters.
 */
using System;
using System.Collections.Generic;
using Telerik.Windows.Controls.Map;

namespace WellaVo.Infrastructure
{
    public class MapActionEventArgs : EventArgs
    {

        #region Constructors

        public MapActionEventArgs(MapActionTypeEnum mapActionType)
        {
            MapActionType = mapActionType;
        }

        /// <summary>
        /// Chains to the one-argument constructor first, so the action type is set before the route
        /// fields.
        /// </summary>
        public MapActionEventArgs(MapActionTypeEnum mapActionType, PolylineData routePath, decimal distance, TimeSpan duration, object requestId)
            :this(mapActionType)
        {
            RoutePath = routePath;
            Distance = distance;
            Duration = duration;
            IsDrawRouteOnly = false;
            RequestId = requestId;
        }

        public MapActionEventArgs(MapActionTypeEnum mapActionType, LocationWayTypeEnum wayType)
            :this(mapActionType)
        {
            WayType = wayType;
        }

        #endregion

        #region Properties

        public MapActionTypeEnum MapActionType { get; set; }

        public PolylineData RoutePath { get; set; }

        /// <summary>
        /// Nullable, so it stays null unless the route constructor or a setter supplies it.
        /// </summary>
        public decimal? Distance { get; set; }

        public TimeSpan? Duration { get; set; }

        public List<ApiAddress> GeocodeResults { get; set; }

        public LocationWayTypeEnum? WayType { get; set; }

        public Exception Error { get; set; }

        /// <summary>
        /// The route constructor sets this to false, so a routed result counts as more than
        /// drawing.
        /// </summary>
        public bool IsDrawRouteOnly { get; set; }

        /// <summary>
        /// Passed through unchanged from the route constructor.
        /// </summary>
        public object RequestId { get; set; }

        #endregion
    }
}
