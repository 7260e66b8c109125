namespace WellaVo.Infrastructure
{
    using System;
    using Telerik.Windows.Controls.Map;

    /// <summary>
    /// A calculated route: its distance in kilometres, its driving time and its line on the map,
    /// or the error text; RequestId tells overlapping requests apart.
    /// </summary>
    public class RouteResponse
    {
        public decimal Distance { get; set; }

        public TimeSpan Duration { get; set; }

        public PolylineData RouteLine { get; set; }

        public string ErrorMessage { get; set; }

        public object RequestId { get; set; }

        public bool IsDrawRouteOnly { get; set; }
    }
}
