/*
 * Sends HTTP requests synchronously through one shared HttpClient. Send builds each request,
 * adding the DatabaseName, Username and Password headers only when they are not null and attaching
 * a JSON body only when one is given. It then blocks until the response arrives. The non-generic
 * methods reduce the response to IsSuccessStatusCode. HttpClientHelper<T> throws on a non-success
 * status and otherwise deserializes the body. IsApiAlive sends a bare GET and turns a connection
 * failure into false.
 */
using System;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;

namespace WellaVo.Data.Helpers
{
    /// <summary>
    /// The HTTP calls of WebApiClient. Each request carries the database, user and password
    /// headers that the web API checks (left out when null), and sends its body as JSON.
    /// </summary>
    public static class HttpClientHelper
    {
        /// <summary>
        /// A single client is reused for every call. The credentials go on each HttpRequestMessage,
        /// never on the client, so calls for different databases or users do not mix headers.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        public static bool HttpPost(string url, string databaseName, string username, string password, object body = null)
        {
            return Send(HttpMethod.Post, url, databaseName, username, password, body).IsSuccessStatusCode;
        }

        public static bool HttpPut(string url, string databaseName, string username, string password, object body = null)
        {
            return Send(HttpMethod.Put, url, databaseName, username, password, body).IsSuccessStatusCode;
        }

        public static bool HttpDelete(string url, string databaseName, string username, string password, object body = null)
        {
            return Send(HttpMethod.Delete, url, databaseName, username, password, body).IsSuccessStatusCode;
        }

        /// <summary>
        /// True when the web API answers the alive call with success; no answer counts as false.
        /// </summary>
        public static bool IsApiAlive(string url)
        {
            // Only HttpRequestException is caught, the error SendAsync raises when no connection
            // can be made. A reachable server with an error status still returns false through
            // IsSuccessStatusCode.
            try
            {
                return Send(HttpMethod.Get, url, null, null, null, null).IsSuccessStatusCode;
            }
            catch (HttpRequestException)
            {
                return false;
            }
        }

        internal static HttpResponseMessage Send(HttpMethod method, string url, string databaseName, string username, string password, object body)
        {
            var request = new HttpRequestMessage(method, url);
            AddHeader(request, "DatabaseName", databaseName);
            AddHeader(request, "Username", username);
            AddHeader(request, "Password", password);
            if (body != null)
            {
                // Json.NET writes the body with default settings, so model properties marked
                // [JsonIgnore], such as the navigation properties, are left out and only their id
                // values travel.
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }

            // GetAwaiter().GetResult() blocks the caller until the response arrives. It rethrows
            // the original exception rather than wrapping it in an AggregateException.
            return Client.SendAsync(request).GetAwaiter().GetResult();
        }

        private static void AddHeader(HttpRequestMessage request, string name, string value)
        {
            if (value != null)
            {
                request.Headers.Add(name, value);
            }
        }
    }

    /// <summary>
    /// The calls whose answer the web API returns as JSON of type T; a failed call throws.
    /// </summary>
    public static class HttpClientHelper<T>
    {
        public static T HttpGet(string url, string databaseName = null, string username = null, string password = null)
        {
            return Read(HttpClientHelper.Send(HttpMethod.Get, url, databaseName, username, password, null));
        }

        public static T HttpPost(string url, string databaseName, string username, string password, object body = null)
        {
            return Read(HttpClientHelper.Send(HttpMethod.Post, url, databaseName, username, password, body));
        }

        public static T HttpPut(string url, string databaseName, string username, string password, object body = null)
        {
            return Read(HttpClientHelper.Send(HttpMethod.Put, url, databaseName, username, password, body));
        }

        public static T HttpDelete(string url, string databaseName, string username, string password, object body = null)
        {
            return Read(HttpClientHelper.Send(HttpMethod.Delete, url, databaseName, username, password, body));
        }

        private static T Read(HttpResponseMessage response)
        {
            // Any non-2xx status throws here. Callers of the generic methods therefore get an
            // exception where the non-generic ones return false.
            response.EnsureSuccessStatusCode();
            var json = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            // An empty body gives default(T): null for reference types and 0 for an int. So an
            // empty reply to HttpGet of an int returns 0.
            return string.IsNullOrEmpty(json) ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }
    }
}
