namespace WellaVo.Infrastructure
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Google place details: turns a search suggestion into the full address with coordinates.
    /// </summary>
    public class GoogleDetailApi
    {
        private string detailApiUrl = ValteMexSettings.GoogleDetailApiUrls;
        private string apiKey = ValteMexSettings.GoogleAutocompleteApiKey;

        /// <summary>
        /// Takes the place-details URL and key from the settings as they are now, for the calls
        /// that follow.
        /// </summary>
        public void Initialize()
        {
            this.detailApiUrl = ValteMexSettings.GoogleDetailApiUrls;
            this.apiKey = ValteMexSettings.GoogleAutocompleteApiKey;
        }

        /// <summary>
        /// Asks by place id, or by the older reference when the suggestion has no id; the
        /// suggestion's text is kept where Google gives no formatted address.
        /// </summary>
        public async Task<ApiAddress> CallApi(ApiAddress suggestion)
        {
            var parameters = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(suggestion.GooglePlaceId))
            {
                parameters["placeid"] = suggestion.GooglePlaceId;
            }
            else
            {
                parameters["reference"] = suggestion.GooglePlaceReference;
            }

            var json = await GoogleApi.GetAsync(this.detailApiUrl, this.apiKey, parameters);
            var result = json["result"];
            if (result == null)
            {
                return new ApiAddress(suggestion);
            }

            var address = GoogleApi.ReadAddress(result);
            address.GooglePlaceId = suggestion.GooglePlaceId;
            address.GooglePlaceReference = suggestion.GooglePlaceReference;
            if (string.IsNullOrWhiteSpace(address.FormattedAddress))
            {
                address.FormattedAddress = suggestion.FormattedAddress;
            }

            return address;
        }
    }
}
