/*
 * Abstract base for providers that turn a location or a map asset into addresses. A subclass
 * starts work in ReverseGeocodingAsync and reports the end through OnReverseGeocodingCompleted.
 * The subscriber then reads the result through GetData.
 */
namespace WellaVo.Infrastructure
{
    using System;
    using Telerik.Windows.Controls.Map;

    /// <summary>
    /// Base of the reverse-geocoding providers (coordinates to address).
    /// </summary>
    public abstract class ReverseGeocodingProviderBase : IReverseGeocodingProvider
    {
        public event EventHandler<ReverseGeocodingEventArgs> ReverseGeocodingCompleted;

        public abstract void Initialize();

        public abstract void ReverseGeocodingAsync(Location from, LocationWayTypeEnum wayType);

        public abstract void ReverseGeocodingAsync(MapAssetItem item);

        public abstract ReverseGeocodingResponse GetData(object data = null);

        protected virtual void OnReverseGeocodingCompleted(string json, LocationWayTypeEnum wayType)
        {
            // Without subscribers, nothing is raised.
            this.ReverseGeocodingCompleted?.Invoke(this, new ReverseGeocodingEventArgs(json, wayType));
        }
    }
}
