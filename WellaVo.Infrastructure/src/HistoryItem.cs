/*
 * Holds one bindable point of a vehicle's position history: coordinates, speed, heading, device
 * time and display settings. Two factories build it from either a telematics database record or a
 * gateway table reading, and each returns null when the position can't be obtained. Each setter
 * skips equal values and raises change notifications, including for derived properties such as
 * Location and FormattedDate. JSON property names map EntryTime to DeviceTime.
 */
using WellaVo.Data.Models;
using Microsoft.Practices.Prism.Mvvm;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using Telerik.Windows.Controls.Map;

namespace WellaVo.Infrastructure
{
    public class HistoryItem : BindableBase
    {
        private Location location = Location.Empty;

        private double latitude;
        [JsonProperty("Latitude")]
        public double Latitude
        {
            get { return latitude; }
            set
            {
                if (latitude == value)
                    return;

                latitude = value;
                // Location is raised as well because bindings read it from these coordinates.
                OnPropertyChanged("Location");
                OnPropertyChanged("Latitude");
            }
        }

        private double longitude;
        [JsonProperty("Longitude")]
        public double Longitude
        {
            get { return longitude; }
            set
            {
                if (longitude == value)
                    return;

                longitude = value;
                OnPropertyChanged("Location");
                OnPropertyChanged("Longitude");
            }
        }

        private double speed;
        [JsonProperty("Speed")]
        public double Speed
        {
            get { return speed; }
            set
            {
                if (speed == value)
                    return;

                speed = value;
                OnPropertyChanged("Speed");
            }
        }

        private double heading;
        [JsonProperty("Heading")]
        public double Heading
        {
            get { return heading; }
            set
            {
                if (heading == value)
                    return;

                heading = value;
                OnPropertyChanged("Heading");
            }
        }

        private DateTime? entryTime;
        /// <summary>
        /// Serialized under the name DeviceTime, not EntryTime.
        /// </summary>
        [JsonProperty("DeviceTime")]
        public DateTime? EntryTime
        {
            get { return entryTime; }
            set
            {
                if (entryTime == value)
                    return;
                entryTime = value;
                // FormattedDate is computed from EntryTime, so its binding is refreshed too.
                OnPropertyChanged("FormattedDate");
                OnPropertyChanged("EntryTime");
            }
        }

        public Location Location
        {
            get
            {
                // Built on first read from the current Latitude and Longitude, then the stored
                // value is returned on later reads.
                if (location.IsEmpty)
                {
                    location = new Location(Latitude, Longitude);
                }
                return location;
            }
        }

        /// <summary>
        /// Default zoom level 7, inside the default zoom range of 5 to 20.
        /// </summary>
        private double baseZoomLevel = 7;
        public double BaseZoomLevel
        {
            get { return baseZoomLevel; }
            set
            {
                if (baseZoomLevel == value)
                    return;

                baseZoomLevel = value;

                this.OnPropertyChanged("BaseZoomLevel");
            }
        }

        private ZoomRange zoomRange = new ZoomRange(5, 20);
        public ZoomRange ZoomRange
        {
            get { return zoomRange; }
            set
            {
                // Compared with the default comparer, so an equal ZoomRange value raises no
                // notification.
                if (EqualityComparer<ZoomRange>.Default.Equals(zoomRange, value))
                    return;

                zoomRange = value;
                OnPropertyChanged("ZoomRange");
            }
        }

        public string FormattedDate
        {
            get
            {
                if (!EntryTime.HasValue)
                {
                    return string.Empty;
                }
                // Shown in the current UI culture. A missing time gives an empty string instead.
                return EntryTime.Value.ToString(CultureInfo.CurrentCulture);
            }
        }

        private bool isVisible = true;
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                if (isVisible == value)
                    return;

                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }


        /// <summary>
        /// Returns null for a null record or a missing coordinate. EntryTime may stay null.
        /// </summary>
        public static HistoryItem CreateItemFrom(TelematicsDeviceInfo data)
        {
            if (data == null || data.Latitude == null || data.Longitude == null)
            {
                return null;
            }

            var item = new HistoryItem
            {
                Latitude = data.Latitude.Value,
                Longitude = data.Longitude.Value,
                EntryTime = data.DeviceTime,
                Heading = data.Heading,
                Speed = data.Speed
            };
            return item;
        }

        /// <summary>
        /// Returns null when ll is blank or when speed or heading is missing. ll must hold exactly
        /// two comma-separated numbers.
        /// </summary>
        public static HistoryItem CreateItemFrom(GatewayReadings data)
        {
            if (data == null || string.IsNullOrWhiteSpace(data.ll) || data.sp == null || data.d == null)
            {
                return null;
            }
            // Empty parts are dropped, so "48.2,,16.3" still gives two parts, while "48.2" or
            // "1,2,3" is rejected below.
            string[] location = data.ll.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            if (location.Length != 2)
            {
                return null;
            }

            double latitude, longtitude;

            // Both parts must parse with invariant formatting, so a dot is the decimal mark.
            // "48.2,16.3" gives latitude 48.2 and longitude 16.3.
            if (!(double.TryParse(location[0], NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out latitude) &&
                   double.TryParse(location[1], NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat, out longtitude)))
            {
                return null;
            }

            var item = new HistoryItem
            {
                Latitude = latitude,
                Longitude = longtitude,
                EntryTime = data.at,
                Heading = (double)data.d,
                Speed = (double)data.sp
            };
            return item;
        }
    }
}
