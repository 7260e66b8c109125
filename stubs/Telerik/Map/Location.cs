// Stand-in for Telerik UI for WPF: the map's geographic values: Location (latitude and longitude),
// LocationCollection, LocationRect (the area between a north-west and a south-east corner) and ZoomRange.
using System;
using System.Collections.ObjectModel;
using System.Globalization;

namespace Telerik.Windows.Controls.Map
{
    public struct Location : IEquatable<Location>
    {
        public static readonly Location Empty = new Location(double.NaN, double.NaN);

        public Location(double latitude, double longitude)
        {
            this.Latitude = latitude;
            this.Longitude = longitude;
            this.Description = null;
        }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public string Description { get; set; }

        public bool IsEmpty => double.IsNaN(this.Latitude) || double.IsNaN(this.Longitude);

        public static bool operator ==(Location left, Location right) => left.Equals(right);

        public static bool operator !=(Location left, Location right) => !left.Equals(right);

        public bool Equals(Location other) => this.Latitude.Equals(other.Latitude) && this.Longitude.Equals(other.Longitude);

        public override bool Equals(object obj) => obj is Location other && this.Equals(other);

        public override int GetHashCode() => this.Latitude.GetHashCode() ^ (this.Longitude.GetHashCode() * 397);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "{0},{1}", this.Latitude, this.Longitude);
    }

    public class LocationCollection : Collection<Location>
    {
    }

    public struct LocationRect
    {
        private readonly bool hasValue;

        public LocationRect(Location northWest, Location southEast)
        {
            this.North = Math.Max(northWest.Latitude, southEast.Latitude);
            this.South = Math.Min(northWest.Latitude, southEast.Latitude);
            this.West = Math.Min(northWest.Longitude, southEast.Longitude);
            this.East = Math.Max(northWest.Longitude, southEast.Longitude);
            this.hasValue = true;
        }

        public double North { get; }

        public double South { get; }

        public double West { get; }

        public double East { get; }

        public bool IsEmpty => !this.hasValue;

        public Location Center => new Location((this.North + this.South) / 2, (this.West + this.East) / 2);
    }

    public struct ZoomRange
    {
        public static readonly ZoomRange Empty = new ZoomRange(0, 0);

        public ZoomRange(double min, double max)
        {
            this.Min = min;
            this.Max = max;
        }

        public double Min { get; }

        public double Max { get; }

        public bool IsEmpty => this.Min == 0 && this.Max == 0;

        public bool Contains(double zoomLevel) => this.IsEmpty || (zoomLevel >= this.Min && zoomLevel <= this.Max);
    }
}
