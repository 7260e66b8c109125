/*
 * Looks up the address at a map coordinate with a synchronous findLocation call and keeps only the
 * first match. The Location overload stores that match in addressResult and raises
 * OnReverseGeocodingCompleted, after which GetData() with no argument turns it into a
 * ReverseGeocodingResponse. The MapAssetItem overload converts the match at once and writes the
 * text onto the item, without raising completion. Initialize must run first; it authenticates with
 * a fixed user name and a token read from settings as the password.
 */
using WellaVo.Data.XLocate;
using System;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Ptv reverse geocoding provider.
    /// </summary>
    public class PTVReverseGeocodeProvider : ReverseGeocodingProviderBase
    {
        /// <summary>
        /// A fixed user name that pairs with the settings token in Initialize.
        /// </summary>
        private string username = "xtok";
        private XLocateWSClient locateClient;
        private string ptvXServerToken;
        /// <summary>
        /// The last match from either ReverseGeocodingAsync overload. GetData falls back to it when
        /// called without an argument.
        /// </summary>
        private ResultAddress addressResult;

        /// <summary>
        /// Gets the data.
        /// </summary>
        /// <returns>The data.</returns>
        /// <param name="data">Data.</param>
        public override ReverseGeocodingResponse GetData(object data = null)
        {
            // A non-null argument that is not a ResultAddress casts to null and yields the
            // not-found response; the stored field is used only when the argument itself is null.
            ResultAddress resultAddess = data as ResultAddress;
            if (data == null)
            {
                resultAddess = addressResult;
            }
            ReverseGeocodingResponse reverseGeocodingResponse = new ReverseGeocodingResponse();
            // A match without a country counts the same as no match and returns only the localized
            // error.
            if (resultAddess == null || string.IsNullOrEmpty(resultAddess.country))
            {
                reverseGeocodingResponse.ErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AddressNotFound");
                return reverseGeocodingResponse;
            }
            var address = new ApiAddress();
            // Unlike the geocoding and search providers, this always inserts the space. For
            // example, street "Main" with no house number gives "Main ".
            address.Address = string.Format("{0} {1}", resultAddess.street, resultAddess.houseNumber);
            address.City = resultAddess.city;
            address.AdministrativeAreaLevel1 = resultAddess.city2;
            address.Country = resultAddess.country;
            address.Zipcode = resultAddess.postCode;
            address.Latitude = resultAddess.coordinates.point.y;
            address.Longitude = resultAddess.coordinates.point.x;
            reverseGeocodingResponse.Address = address;
            return reverseGeocodingResponse;
        }

        /// <summary>
        /// Initialize provider.
        /// </summary>
        public override void Initialize()
        {
            locateClient = new XLocateWSClient();
            ptvXServerToken = ValteMexSettings.XServerToken;
            locateClient.ClientCredentials.UserName.UserName = username;
            locateClient.ClientCredentials.UserName.Password = ptvXServerToken;
        }

        /// <summary>
        /// Gets the address of the location.
        /// </summary>
        /// <param name="from">From.</param>
        public override void ReverseGeocodingAsync(Telerik.Windows.Controls.Map.Location from, LocationWayTypeEnum wayType)
        {
            // The map location becomes a service point with longitude as x and latitude as y.
            Location l = new Location()
            {
                coordinate = new Point()
                {
                    point = new PlainPoint()
                    {
                        x = from.Longitude,
                        y = from.Latitude
                    }
                }
            };
            var context = new CallerContext
            {
                wrappedProperties = new[]
                {
                    new CallerContextProperty()
                    {
                        key ="CoordFormat",
                        value = "OG_GEODECIMAL"
                    }
                }
            };

            // This call blocks until the service answers. The result-list option is "1", and only
            // element 0 is read. Any exception propagates to the caller, because this overload has
            // no try block.
            var dd = locateClient.findLocation(l, new SearchOptionBase[]
                      {
                      new SearchOption{param = SearchParameter.ResultListMax, value = "1"},
                      new SearchOption{param=SearchParameter.MultiLanguage, value = GetLanguage()}
                      }, null, null, context);
            if (dd.wrappedResultList.Length > 0)
            {
                addressResult = dd.wrappedResultList[0];
            }
            else
            {
                // The field is cleared so GetData() reports not found instead of returning the
                // previous location's address.
                addressResult = null; // no address result
            }
            // Completion carries an empty string; listeners call GetData() to get the address or
            // the not-found message.
            OnReverseGeocodingCompleted(string.Empty, wayType);
        }

        /// <summary>
        /// Fills mapItem.Address directly and raises no completion event. It also updates
        /// addressResult, which a later parameterless GetData() will return.
        /// </summary>
        public override void ReverseGeocodingAsync(MapAssetItem mapItem)
        {
            Location l = new Location()
            {
                coordinate = new Point()
                {
                    point = new PlainPoint
                    {
                        x = mapItem.Location.Longitude,
                        y = mapItem.Location.Latitude
                    }
                }
            };
            var context = new CallerContext
            {
                wrappedProperties = new[]
                {
                    new CallerContextProperty()
                    {
                        key ="CoordFormat",
                        value = "OG_GEODECIMAL"
                    }
                }
            };
            try
            {
                var dd = locateClient.findLocation(l, new SearchOptionBase[]
                 {
                      new SearchOption{param = SearchParameter.ResultListMax, value = "1"},
                      new SearchOption{param=SearchParameter.MultiLanguage, value = GetLanguage()}
                 }, null, null, context);
                // When the list is empty, mapItem.Address keeps whatever value it already had.
                if (dd.wrappedResultList.Length > 0)
                {
                    addressResult = dd.wrappedResultList[0];
                    var reverseResult = this.GetData(addressResult);
                    mapItem.Address = reverseResult?.Address?.FormattedAddress;
                }
            }
            catch
            {
                // Any failure in the lookup or the conversion leaves "-" as the item's address
                // text.
                mapItem.Address = "-";
            }
        }

        #region private method

        /// <summary>
        /// Same mapping as in the geocoding provider: "de" gives "deu", "bg" gives "bul", and
        /// anything else gives "eng".
        /// </summary>
        private string GetLanguage()
        {
            var language = ApplicationSettings.UILanguage.ToLower();
            switch (language)
            {
                case "de":
                    return "deu";
                case "bg":
                    return "bul";
                default: // en-US
                    return "eng";

            }
        }

        #endregion
    }
}
