namespace WellaVo.Infrastructure
{
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Google place details: turns a search suggestion into the full address with coordinates.
    /// </summary>
    public class GoogleDetailApi
    {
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

            var json = await GoogleApi.GetAsync(ValteMexSettings.GoogleDetailApiUrls, ValteMexSettings.GoogleAutocompleteApiKey, parameters);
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
