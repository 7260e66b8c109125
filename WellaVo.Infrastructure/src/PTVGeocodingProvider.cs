/*
 * Turns a free-text address into coordinates and address parts through the XLocate client. The
 * results go into one ReverseGeocodingResponse field, which callers read with GetGeocodeData after
 * the geocoding-completed notification fires. Initialize must run first, because it creates the
 * client and sets its credentials from settings. GeocodingAsync clears the stored response, awaits
 * findAddressByText, then hands the reply to ResponseProcessing. ResponseProcessing fills the
 * address list or sets a not-found message, then raises the notification. Each call replaces the
 * stored response, so a later call overwrites the result of an earlier one.
 */
using WellaVo.Data.XLocate;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Text;
using WPFLocalizeExtension.Extensions;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Ptv geocoding provider.
    /// </summary>
    public class PTVGeocodingProvider : GeocodingProviderBase
    {
        private XLocateWSClient xlocate;
        private ReverseGeocodingResponse data;

        public async override void GeocodingAsync(string address, LocationWayTypeEnum wayType)
        {
            // A fresh response is created on every call, so GetGeocodeData returns this empty
            // object, with no address list, until processing or the error path fills it.
            data = new ReverseGeocodingResponse();
            findAddressByTextResponse response;
            try
            {
                // The request sends the result-list option and a three-letter language taken from
                // the UI language. The caller context asks for geodecimal coordinates.
                var task = xlocate.findAddressByTextAsync(address, null, new SearchOptionBase[]
                {
                    new SearchOption{param = SearchParameter.ResultListMax, value = "0"},
                    new SearchOption{param=SearchParameter.MultiLanguage, value = GetLanguage()}
                }, null, null, GetLatLonContext());
                // If the client returns no task, the method ends without raising the completion
                // notification, and the stored response stays empty.
                if (task == null)
                {
                    return;
                }
                response = await task;
            }
            catch (Exception ex)
            {
                // The exception text is stored, and completion is still raised, so listeners learn
                // the call ended and can read ErrorMessage through GetGeocodeData.
                data.ErrorMessage = ex.Message;
                OnGeocodingCompleted(string.Empty, wayType);
                return;
            }
            ResponseProcessing(response, wayType);
        }

        public override ReverseGeocodingResponse GetGeocodeData()
        {
            return data;
        }

        public override void Initialize()
        {
            string username = ValteMexSettings.XServerUserName;
            string passowrd = ValteMexSettings.XServerPassword;
            xlocate = new XLocateWSClient();
            xlocate.ClientCredentials.UserName.UserName = username;
            xlocate.ClientCredentials.UserName.Password = passowrd;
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
        /// Converts every returned ResultAddress into an ApiAddress in reply order, so the first
        /// server result also becomes the primary Address.
        /// </summary>
        private void ResponseProcessing(findAddressByTextResponse response, LocationWayTypeEnum wayType)
        {
            string error = string.Empty;
            data.Addresses = new List<ApiAddress>();
            if (response.result.wrappedResultList.Count() > 0)
            {
                foreach (ResultAddress adr in response.result.wrappedResultList)
                {
                    var address = new ApiAddress();
                    StringBuilder sb = new StringBuilder();
                    // Street and house number are joined with one space only when a house number
                    // exists. For example, "Main" and "5" give "Main 5", "Main" and no number give
                    // "Main", and no street with "5" gives " 5".
                    sb.Append(!string.IsNullOrEmpty(adr.street) ? adr.street : string.Empty);
                    sb.Append(!string.IsNullOrEmpty(adr.houseNumber) ? string.Format(" {0}", adr.houseNumber) : string.Empty);

                    address.Address = sb.ToString();
                    address.Country = !string.IsNullOrEmpty(adr.country) ? adr.country : string.Empty;
                    address.AdministrativeAreaLevel1 = !string.IsNullOrEmpty(adr.city2) ? adr.city2 : string.Empty;
                    address.Zipcode = !string.IsNullOrEmpty(adr.postCode) ? adr.postCode : string.Empty;
                    address.City = !string.IsNullOrEmpty(adr.city) ? adr.city : string.Empty;
                    address.AdministrativeAreaLevel2 = !string.IsNullOrEmpty(adr.state) ? adr.state : string.Empty;
                    // The service point holds longitude in x and latitude in y, so the axes swap
                    // here.
                    address.Latitude = adr.coordinates.point.y;
                    address.Longitude = adr.coordinates.point.x;

                    data.Addresses.Add(address);
                }
                data.Address = data.Addresses.FirstOrDefault();
            }
            else
            {
                // With no results, Addresses stays an empty list, Address stays null, and the
                // localized not-found text becomes the error.
                data.ErrorMessage = LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:AddressNotFound");
            }
            // The error argument stays empty on this path; failure details travel in
            // data.ErrorMessage instead.
            OnGeocodingCompleted(error, wayType);
        }

        /// <summary>
        /// Maps the UI language, lower-cased, to the service's three-letter codes. For example,
        /// "DE" becomes "de" and then "deu". Any other value, including "en-us", falls through to
        /// "eng".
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
