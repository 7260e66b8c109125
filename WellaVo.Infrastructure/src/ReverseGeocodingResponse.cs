namespace WellaVo.Infrastructure
{
    using System.Collections.Generic;

    /// <summary>
    /// The result of a geocoding or reverse-geocoding request: the first address, every address,
    /// or the error text.
    /// </summary>
    public class ReverseGeocodingResponse
    {
        public ApiAddress Address { get; set; }

        public List<ApiAddress> Addresses { get; set; }

        public string ErrorMessage { get; set; }
    }
}
