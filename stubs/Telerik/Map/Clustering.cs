// Stand-in for Telerik UI for WPF: the visualization layer's cluster generator, the clusters it forms
// and the information about a map item that it is asked about.
using System;
using System.Collections.Generic;

namespace Telerik.Windows.Controls.Map
{
    public class MapObjectInfo
    {
        public MapObjectInfo(object item, Location location)
        {
            this.Item = item;
            this.Location = location;
        }

        public object Item { get; }

        public Location Location { get; }
    }

    public class ClusterData
    {
        public Location Location { get; set; }

        public IList<object> Children { get; } = new List<object>();
    }

    public class DefaultClusterGenerator
    {
        /// <summary>The layer whose items are clustered.</summary>
        public VisualizationLayer Layer { get; set; }

        /// <summary>Whether the item lies close enough to the cluster to join it: within the size of one
        /// screen tile at the zoom level, in degrees.</summary>
        public virtual bool IsItemInClusterRegion(ClusterData cluster, MapObjectInfo info, int zoomLevel)
        {
            var region = 360 / Math.Pow(2, zoomLevel);
            var location = this.Layer != null ? this.Layer.GetLocationFromInfo(info) : info.Location;
            return Math.Abs(cluster.Location.Latitude - location.Latitude) < region && Math.Abs(cluster.Location.Longitude - location.Longitude) < region;
        }
    }
}
