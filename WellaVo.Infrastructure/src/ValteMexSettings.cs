namespace WellaVo.Infrastructure
{
    /// <summary>
    /// The application settings read at login from the web API (WebApiClient.GetApplicationSettings)
    /// and held for the session.
    /// </summary>
    public static class ValteMexSettings
    {
        public static bool HasDocuWare { get; set; }

        public static string DocuwareBaseAddress { get; set; }

        public static string DocuwareOrganisationName { get; set; }

        public static string DocuwarePassphrase { get; set; }

        public static string DocuwareGroupPrefix { get; set; }

        public static string XServerUserName { get; set; }

        public static string XServerPassword { get; set; }

        public static string XServerToken { get; set; }

        public static string XServerXRouteUrl { get; set; }

        public static string XServerXMapUrl { get; set; }

        public static string XServerXMapCopyright { get; set; }

        public static string GoogleRouteApiUrls { get; set; }

        public static string GoogleDirectionsApiKey { get; set; }

        public static string GoogleReverseGeocodingApiUrls { get; set; }

        public static string GoogleGeocodingReverseApiKey { get; set; }

        public static string GoogleGeocodingApiUrls { get; set; }

        public static string GoogleAutocompleteUrls { get; set; }

        public static string GoogleAutocompleteApiKey { get; set; }

        public static string GoogleDetailApiUrls { get; set; }

        public static string AzureBlobStorageConnectionString { get; set; }

        public static string GridRefreshTimeInterval { get; set; }

        public static string MapRefreshTimeInterval { get; set; }

        /// <summary>"true" when receipts of cash and card invoices are signed electronically.</summary>
        public static string HasElectronicSignature { get; set; }

        /// <summary>"PTV" or "Google": the provider that MapAction and the address searches use.</summary>
        public static string MapServicesProvider { get; set; }
    }
}
