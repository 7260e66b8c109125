/*
 * Reverse-geocoding contract: lookups from a Telerik map Location with a way type, or from a map
 * asset item, report back through ReverseGeocodingCompleted.
 */
using System;
using Telerik.Windows.Controls.Map;

namespace WellaVo.Infrastructure
{
    public interface IReverseGeocodingProvider
    {
        event EventHandler<ReverseGeocodingEventArgs> ReverseGeocodingCompleted;

        void Initialize();

        void ReverseGeocodingAsync(Location from, LocationWayTypeEnum wayType);

        void ReverseGeocodingAsync(MapAssetItem item);

        ReverseGeocodingResponse GetData(object data = null);
    }
}
