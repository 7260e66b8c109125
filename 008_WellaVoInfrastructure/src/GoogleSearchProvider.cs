namespace WellaVo.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Google address search: the autocomplete suggestions for a text. A suggestion carries its
    /// place id; GoogleDetailApi resolves it to an address with coordinates.
    /// </summary>
    public class GoogleSearchProvider : SearchAddressProviderBase
    {
        private SearchResponse searchResponse;

        public override void Initialize()
        {
            this.searchResponse = new SearchResponse();
        }

        public async override void Search(string address, LocationWayTypeEnum wayType)
        {
            this.searchResponse = new SearchResponse { WayType = wayType };
            try
            {
                var json = await GoogleApi.GetAsync(ValteMexSettings.GoogleAutocompleteUrls, ValteMexSettings.GoogleAutocompleteApiKey,
                    new Dictionary<string, string> { { "input", address } });
                this.searchResponse.Addesses = json["predictions"].Select(x => new ApiAddress
                {
                    Address = (string)x["description"],
                    FormattedAddress = (string)x["description"],
                    GooglePlaceId = (string)x["place_id"],
                    GooglePlaceReference = (string)x["reference"],
                }).ToList();
                if (this.searchResponse.Addesses.Count == 0)
                {
                    this.searchResponse.Error = new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AddressNotFound"));
                }
            }
            catch (Exception e)
            {
                this.searchResponse.Error = e;
            }

            this.OnSearchCompleted(string.Empty);
        }

        public override SearchResponse GetData()
        {
            return this.searchResponse;
        }
    }
}
