namespace WellaVo.Infrastructure
{
    using System;

    /// <summary>
    /// Raised when a geocoding or reverse-geocoding request has finished; the data is read from
    /// the provider afterwards.
    /// </summary>
    public class ReverseGeocodingEventArgs : EventArgs
    {
        public ReverseGeocodingEventArgs(string result, LocationWayTypeEnum wayType)
        {
            this.Result = result;
            this.WayType = wayType;
        }

        /// <summary>
        /// What the provider passed on: the raw answer or an error text, empty when it passes none.
        /// </summary>
        public string Result { get; private set; }

        public LocationWayTypeEnum WayType { get; private set; }
    }
}
