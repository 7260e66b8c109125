#region Using Directives

using System.Net.Http;
using Newtonsoft.Json;

#endregion

namespace WellaVo.Data
{
    /// <summary>
    ///     Web Request headers allows the client to pass additional information (<a href="http://tools.ietf.org/html/rfc2616#section-5.3">Provide context</a>
    ///     for the request).
    /// </summary>
    /// <remarks>
    ///     Basic fields required in every client request towards the API.
    /// </remarks>
    internal class WebApiRequestHeaders
    {
        #region Properties

        /// <summary>
        ///     "<a href="http://tools.ietf.org/html/rfc2617#section-2">basic token validation</a>".
        /// </summary>
        /// <value>The username.</value>
        public string Username { get; set; }

        /// <summary>
        ///     "<a href="http://tools.ietf.org/html/rfc2617#section-2">basic token validation</a>".
        /// </summary>
        /// <value>The password.</value>
        public string Password { get; set; }

        /// <summary>
        ///     Gets or sets the name of the database.
        /// </summary>
        /// <value>The name of the database.</value>
        public string DatabaseName { get; set; }

        #endregion
    }
}
