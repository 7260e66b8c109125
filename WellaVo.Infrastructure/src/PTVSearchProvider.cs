/*
 * Searches for addresses by free text through the XLocate client and keeps only the outcome of the
 * most recent call. Each Search stores a new SearchResponse in a field before awaiting. After the
 * await, it continues only if that field still refers to the same object, so a slower earlier
 * reply cannot overwrite newer results. ResponseProcessing fills the address list or an Error,
 * then OnSearchCompleted signals listeners, who read the result with GetData. Initialize must run
 * first to create the client with credentials from settings.
 */
using WellaVo.Data.XLocate;
using System.Linq;
using System.Text;
using System.ServiceModel;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// PTV search provider.
    /// </summary>
    public class PTVSearchProvider : SearchAddressProviderBase
    {
        private XLocateWSClient xlocate;
        /// <summary>
        /// Always the response of the newest Search call. The stale-reply checks compare against
        /// this field.
        /// </summary>
        private SearchResponse searchResponse;

        /// <summary>
        /// Gets the search response data.
        /// </summary>
        /// <returns>The data.</returns>
        public override SearchResponse GetData()
        {
            return searchResponse;
        }

        /// <summary>
        /// Inits the provider.
        /// </summary>
        public override void Initialize()
        {
            string username = ValteMexSettings.XServerUserName;
            string passowrd = ValteMexSettings.XServerPassword;

            xlocate = new XLocateWSClient();
            xlocate.ClientCredentials.UserName.UserName = username;
            xlocate.ClientCredentials.UserName.Password = passowrd;
        }

        /// <summary>
        /// Searches the of the address.
        /// </summary>
        /// <returns>The search result data.</returns>
        /// <param name="address">Address.</param>
        public async override void Search(string address, LocationWayTypeEnum wayType)
        {
            var current = new SearchResponse();
            // The response is published before the await, so GetData returns this empty object
            // while the request is pending.
            searchResponse = current;
            // The request asks for up to 5 results with footprint enabled, and its context asks
            // for geodecimal coordinates.
            var task = xlocate.findAddressByTextAsync(
                                address, null,
                                new SearchOptionBase[]
                                {
                                    new SearchOption{param = SearchParameter.MaxResults, value = "5"},
                                    new SearchOption{param=SearchParameter.Footprint, value = "true"}
                                },
                                null, null, GetLatLonContext());
            // If the client returns no task, the method ends without raising completion.
            if (task != null)
            {
                findAddressByTextResponse response;
                try
                {
                    response = await task;
                }
                catch (System.Exception ex)
                {
                    // An error from a superseded request is dropped silently, and no completion is
                    // raised for it.
                    if (searchResponse == current)
                    {
                        current.Error = ex;
                        OnSearchCompleted(string.Empty);
                    }
                    return;
                }
                // For example, if search A is still waiting when search B starts, A's reply
                // arrives after searchResponse already points to B's object, so it is ignored.
                if (searchResponse == current)
                {
                    ResponseProcessing(response, wayType);
                }
            }
        }

        #region private method
        private CallerContext GetLatLonContext()
        {
            CallerContext callerContext = new CallerContext()
            {
                wrappedProperties = new CallerContextProperty[]
                {
                    new CallerContextProperty()
                    {
                        key ="CoordFormat",
                        value = "OG_GEODECIMAL"
                    },
                    new CallerContextProperty()
                    {
                        key ="Profile",
                        value = "default"
                    }
                }
            };
            return callerContext;
        }

        /// <summary>
        /// Converts results in server order. A house number is appended after a space only when
        /// present, so "Main" and "5" give "Main 5".
        /// </summary>
        private void ResponseProcessing(findAddressByTextResponse response, LocationWayTypeEnum wayType)
        {                
            if (response.result.wrappedResultList.Count() > 0)
            {
                // WayType is set only when results exist; the not-found path leaves it at its
                // default.
                searchResponse.WayType = wayType;
                var listAdresses = new System.Collections.Generic.List<ApiAddress>();
                foreach (ResultAddress adr in response.result.wrappedResultList)
                {
                    var address = new ApiAddress();
                    StringBuilder sb = new StringBuilder();
                    sb.Append(!string.IsNullOrEmpty(adr.street) ? adr.street : string.Empty);
                    sb.Append(!string.IsNullOrEmpty(adr.houseNumber) ? string.Format(" {0}", adr.houseNumber) : string.Empty);
                    address.Address = sb.ToString();
                    address.Country = !string.IsNullOrEmpty(adr.country) ? adr.country : string.Empty;
                    address.AdministrativeAreaLevel1 = !string.IsNullOrEmpty(adr.city2) ? adr.city2 : string.Empty;
                    address.Zipcode = !string.IsNullOrEmpty(adr.postCode) ? adr.postCode : string.Empty;
                    address.City = !string.IsNullOrEmpty(adr.city) ? adr.city : string.Empty;
                    address.AdministrativeAreaLevel2 = !string.IsNullOrEmpty(adr.state) ? adr.state : string.Empty;
                    // The service point holds longitude in x and latitude in y.
                    address.Latitude = adr.coordinates.point.y;
                    address.Longitude = adr.coordinates.point.x;

                    listAdresses.Add(address);
                }
                searchResponse.Addesses = listAdresses;
            }
            else
            {
                var error = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AddressNotFound");
                // No results leave Addesses unset, and the localized not-found text is wrapped in
                // an exception.
                searchResponse.Error = new System.Exception(error);
            }
            // The argument is always empty here; listeners check GetData().Error to tell failure
            // from success.
            OnSearchCompleted(string.Empty);
        }
        #endregion
    }
}
