/*
 * Map point with coordinates, a description and a drop type that converts to and from a
 * four-element string array ordered latitude, longitude, description, type. Coordinates use the
 * invariant culture in both directions, so a value written by ToStringArray reads back the same.
 */
using System.Globalization;

namespace WellaVo.Infrastructure
{
    public class TelematicsLocation
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Description { get; set; }
        public DropType Type { get; set; }

        public static TelematicsLocation LoadFromStringArray(string[] data)
        {
            double latitude, longitude;

            var location = new TelematicsLocation();

            // data must have at least four elements. A coordinate that fails to parse stays 0
            // instead of throwing.
            if (double.TryParse(data[0], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude))
                location.Latitude = latitude;

            if (double.TryParse(data[1], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
                location.Longitude = longitude;

            location.Description = data[2];

            int type;
            // The parsed integer is cast to DropType as it is, and unparsable text leaves the
            // default.
            if (int.TryParse(data[3], out type))
                location.Type = (DropType)type;

            return location;
        }

        public string[] ToStringArray()
        {
            return new[]
            {
                Latitude.ToString(CultureInfo.InvariantCulture),
                Longitude.ToString(CultureInfo.InvariantCulture),
                Description,
                ((int)Type).ToString()
            };
        }
    }
}
