namespace WellaVo.Infrastructure
{
    using System;

    /// <summary>
    /// Base of the geocoding providers (address text to coordinates); the map services setting
    /// chooses PTV or Google.
    /// </summary>
    public abstract class GeocodingProviderBase : IGeocodingProvider
    {
        public event EventHandler<ReverseGeocodingEventArgs> GeocodingCompleted;

        public abstract void GeocodingAsync(string address, LocationWayTypeEnum wayType);

        public abstract void Initialize();

        public abstract ReverseGeocodingResponse GetGeocodeData();

        public virtual void OnGeocodingCompleted(string json, LocationWayTypeEnum wayType)
        {
            this.GeocodingCompleted?.Invoke(this, new ReverseGeocodingEventArgs(json, wayType));
        }
    }
}
