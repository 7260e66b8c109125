namespace WellaVo.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using Newtonsoft.Json.Linq;
    using Telerik.Windows.Controls.Map;

    /// <summary>
    /// Calls to the Google Maps web services that the Google providers share. Each "Urls" setting
    /// holds one or more service addresses separated by ';', tried in turn until one answers.
    /// </summary>
    internal static class GoogleApi
    {
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// Returns the answer of the first address that responds with status OK or ZERO_RESULTS;
        /// any other status is thrown with Google's error text.
        /// </summary>
        public static async Task<JObject> GetAsync(string urls, string key, IDictionary<string, string> parameters)
        {
            if (string.IsNullOrWhiteSpace(urls))
            {
                throw new InvalidOperationException("No Google service address is set.");
            }

            var query = new Dictionary<string, string>(parameters);
            query["key"] = key;
            query["language"] = GetLanguage();
            var queryText = string.Join("&", query.Where(x => x.Value != null).Select(x => x.Key + "=" + Uri.EscapeDataString(x.Value)));
            Exception lastError = null;
            foreach (var url in urls.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()))
            {
                try
                {
                    var json = JObject.Parse(await Client.GetStringAsync(url + (url.Contains("?") ? "&" : "?") + queryText));
                    var status = (string)json["status"];
                    if (status == "OK" || status == "ZERO_RESULTS")
                    {
                        return json;
                    }

                    lastError = new InvalidOperationException(((string)json["error_message"]) ?? status);
                }
                catch (HttpRequestException e)
                {
                    lastError = e;
                }
            }

            throw lastError;
        }

        /// <summary>
        /// Reads a geocoding, reverse-geocoding or place-detail result: street and number, zip,
        /// city, areas, country and the location.
        /// </summary>
        public static ApiAddress ReadAddress(JToken result)
        {
            Func<string, string> part = type => (string)result["address_components"]?
                .FirstOrDefault(x => x["types"].Values<string>().Contains(type))?["long_name"] ?? string.Empty;
            var address = new ApiAddress
            {
                Address = (part("route") + " " + part("street_number")).Trim(),
                City = part("locality"),
                Zipcode = part("postal_code"),
                AdministrativeAreaLevel1 = part("administrative_area_level_1"),
                AdministrativeAreaLevel2 = part("administrative_area_level_2"),
                Country = part("country"),
                FormattedAddress = (string)result["formatted_address"],
                GooglePlaceId = (string)result["place_id"],
            };
            var location = result["geometry"]?["location"];
            if (location != null)
            {
                address.Latitude = (double)location["lat"];
                address.Longitude = (double)location["lng"];
            }

            return address;
        }

        public static string ToText(Location location)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1}", location.Latitude, location.Longitude);
        }

        /// <summary>
        /// Decodes Google's encoded polyline: each value is a zig-zag signed delta in 1e-5 degrees,
        /// written in 5-bit groups offset by 63.
        /// </summary>
        public static LocationCollection DecodePolyline(string encoded)
        {
            var points = new LocationCollection();
            int index = 0;
            int latitude = 0;
            int longitude = 0;
            while (index < encoded.Length)
            {
                latitude += ReadValue(encoded, ref index);
                longitude += ReadValue(encoded, ref index);
                points.Add(new Location(latitude / 1e5, longitude / 1e5));
            }

            return points;
        }

        private static int ReadValue(string encoded, ref int index)
        {
            int result = 0;
            int shift = 0;
            int chunk;
            do
            {
                chunk = encoded[index++] - 63;
                result |= (chunk & 0x1f) << shift;
                shift += 5;
            }
            while (chunk >= 0x20);
            return (result & 1) != 0 ? ~(result >> 1) : result >> 1;
        }

        private static string GetLanguage()
        {
            var language = (ApplicationSettings.UILanguage ?? "en").ToLower();
            return language == "de" || language == "bg" ? language : "en";
        }
    }
}
