namespace WellaVo.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Google geocoding provider: address text to the matching addresses with coordinates.
    /// </summary>
    public class GoogleGeocodingProvider : GeocodingProviderBase
    {
        private ReverseGeocodingResponse data;

        public override void Initialize()
        {
            this.data = new ReverseGeocodingResponse();
        }

        /// <summary>
        /// async void: errors never reach the caller. They end up in ErrorMessage, and the
        /// completed event is raised either way.
        /// </summary>
        public async override void GeocodingAsync(string address, LocationWayTypeEnum wayType)
        {
            // A new response each call, so a previous result or error never leaks into this one.
            this.data = new ReverseGeocodingResponse();
            try
            {
                var json = await GoogleApi.GetAsync(ValteMexSettings.GoogleGeocodingApiUrls, ValteMexSettings.GoogleGeocodingReverseApiKey,
                    new Dictionary<string, string> { { "address", address } });
                this.data.Addresses = json["results"].Select(GoogleApi.ReadAddress).ToList();
                this.data.Address = this.data.Addresses.FirstOrDefault();
                if (this.data.Address == null)
                {
                    this.data.ErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AddressNotFound");
                }
            }
            catch (Exception e)
            {
                this.data.ErrorMessage = e.Message;
            }

            // The event carries no JSON; handlers read the outcome through GetGeocodeData.
            this.OnGeocodingCompleted(string.Empty, wayType);
        }

        public override ReverseGeocodingResponse GetGeocodeData()
        {
            return this.data;
        }
    }
}
