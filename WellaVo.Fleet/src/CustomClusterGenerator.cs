/*
 * Decides for a map layer whether an item joins an existing cluster. In history mode nothing is
 * ever clustered. Otherwise an item joins when both its longitude and latitude differences from
 * the cluster point fall below a threshold picked by zoom level.
 */
using WellaVo.Data.Models;
using System;
using Telerik.Windows.Controls.Map;

namespace WellaVo.Fleet
{
	public class CustomClusterGenerator : DefaultClusterGenerator
	{
		public bool IsInHistoryMode { get; set; }

		/// <summary>
		/// Thresholds in degrees, indexed by zoomLevel - 1; each entry is roughly half the one
		/// before. For example, zoom 3 uses 5, so an item 2 degrees away on both axes is clustered.
		/// </summary>
		private double[] closeDistance = new[] { 20d, 10, 5, 2.5, 1.25, 0.6, 0.3, 0.15, 0.075, 0.037, 0.018, 0.009, 0.0045, 0.0022, 0.0011, 0.00055, 0.00027, 0.000135, 0.000067, 0.0000330, 0.0000160, 0.0000080, 0.0000040, 0.0000020, 0.0000010 };

		//custom code for generating clusters depending form the zoom level

		public override bool IsItemInClusterRegion(ClusterData cluster, MapObjectInfo info, int zoomLevel)
		{
			if(IsInHistoryMode)
				return false;
			bool result = false;
			Location location = this.Layer.GetLocationFromInfo(info);
			// Zoom level 0 or lower never clusters, which also keeps the table index from going
			// negative.
			if (zoomLevel > 0)
			{
				var latitudeDistance = Math.Abs(cluster.Location.Longitude - location.Longitude);
				var longitudeDistance = Math.Abs(cluster.Location.Latitude - location.Latitude);
				// An item sharing exactly the cluster's latitude or longitude leaves result false,
				// so it stays unclustered.
				if (latitudeDistance != 0 && longitudeDistance != 0)
					result = latitudeDistance < closeDistance[zoomLevel - 1] && longitudeDistance < closeDistance[zoomLevel - 1];
			}
			return result;
		}
	}
}
