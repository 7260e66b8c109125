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
            var current = new SearchResponse { WayType = wayType };
            this.searchResponse = current;
            try
            {
                var json = await GoogleApi.GetAsync(ValteMexSettings.GoogleAutocompleteUrls, ValteMexSettings.GoogleAutocompleteApiKey,
                    new Dictionary<string, string> { { "input", address } });
                current.Addesses = json["predictions"].Select(x => new ApiAddress
                {
                    Address = (string)x["description"],
                    FormattedAddress = (string)x["description"],
                    GooglePlaceId = (string)x["place_id"],
                    GooglePlaceReference = (string)x["reference"],
                }).ToList();
                if (current.Addesses.Count == 0)
                {
                    current.Error = new Exception(LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AddressNotFound"));
                }
            }
            catch (Exception e)
            {
                current.Error = e;
            }

            // A reply to an older search is dropped, so it cannot fill the newer search's response.
            if (this.searchResponse == current)
            {
                this.OnSearchCompleted(string.Empty);
            }
        }

        public override SearchResponse GetData()
        {
            return this.searchResponse;
        }
    }
}
