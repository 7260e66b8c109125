namespace WellaVo.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Telerik.Windows.Controls.Map;
    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Google reverse-geocoding provider: coordinates to the nearest address.
    /// </summary>
    public class GoogleReverseGeocodeProvider : ReverseGeocodingProviderBase
    {
        private ReverseGeocodingResponse data;

        public override void Initialize()
        {
            this.data = new ReverseGeocodingResponse();
        }

        public async override void ReverseGeocodingAsync(Location from, LocationWayTypeEnum wayType)
        {
            this.data = await this.FindAddress(from);
            this.OnReverseGeocodingCompleted(string.Empty, wayType);
        }

        /// <summary>
        /// This overload raises no event and leaves the provider's data untouched. The asset gets
        /// "-" when nothing was found or the call failed.
        /// </summary>
        public async override void ReverseGeocodingAsync(MapAssetItem item)
        {
            var response = await this.FindAddress(item.Location);
            item.Address = response.Address != null ? response.Address.FormattedAddress : "-";
        }

        /// <summary>
        /// A ReverseGeocodingResponse passed in is returned unchanged. Anything else yields the
        /// last result of the event-raising overload.
        /// </summary>
        public override ReverseGeocodingResponse GetData(object data = null)
        {
            return data as ReverseGeocodingResponse ?? this.data;
        }

        /// <summary>
        /// Never throws: failures return with Address null and the message in ErrorMessage.
        /// </summary>
        private async Task<ReverseGeocodingResponse> FindAddress(Location location)
        {
            var response = new ReverseGeocodingResponse();
            try
            {
                var json = await GoogleApi.GetAsync(ValteMexSettings.GoogleReverseGeocodingApiUrls, ValteMexSettings.GoogleGeocodingReverseApiKey,
                    new Dictionary<string, string> { { "latlng", GoogleApi.ToText(location) } });
                // Only the first result is kept.
                response.Address = json["results"].Select(GoogleApi.ReadAddress).FirstOrDefault();
                if (response.Address == null)
                {
                    response.ErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AddressNotFound");
                }
            }
            catch (Exception e)
            {
                response.ErrorMessage = e.Message;
            }

            return response;
        }
    }
}
