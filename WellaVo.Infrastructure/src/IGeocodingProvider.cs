/*
 * Geocoding contract: GeocodingAsync starts a lookup for an address and way type, and the results
 * arrive through the GeocodingCompleted event.
 */
using System;

namespace WellaVo.Infrastructure
{
    public interface IGeocodingProvider
    {
        event EventHandler<ReverseGeocodingEventArgs> GeocodingCompleted;

        void GeocodingAsync(string address, LocationWayTypeEnum wayType);

        void Initialize();

        ReverseGeocodingResponse GetGeocodeData();

        void OnGeocodingCompleted(string json, LocationWayTypeEnum wayType);
    }
}
