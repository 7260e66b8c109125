namespace WellaVo.Infrastructure
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// An address found by a geocoding, reverse-geocoding or search provider, with its coordinates
    /// and, for Google suggestions, the place id and reference that the detail API resolves.
    /// </summary>
    public class ApiAddress
    {
        private string formattedAddress;

        public ApiAddress()
        {
        }

        /// <summary>
        /// Copies every value, so a chosen suggestion can be changed without changing the list.
        /// </summary>
        public ApiAddress(ApiAddress address)
        {
            this.Address = address.Address;
            this.City = address.City;
            this.Country = address.Country;
            this.Zipcode = address.Zipcode;
            this.AdministrativeAreaLevel1 = address.AdministrativeAreaLevel1;
            this.AdministrativeAreaLevel2 = address.AdministrativeAreaLevel2;
            this.Latitude = address.Latitude;
            this.Longitude = address.Longitude;
            this.GooglePlaceId = address.GooglePlaceId;
            this.GooglePlaceReference = address.GooglePlaceReference;
            this.formattedAddress = address.formattedAddress;
        }

        public string Address { get; set; }

        public string City { get; set; }

        public string Country { get; set; }

        public string Zipcode { get; set; }

        public string AdministrativeAreaLevel1 { get; set; }

        public string AdministrativeAreaLevel2 { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        public string GooglePlaceId { get; set; }

        public string GooglePlaceReference { get; set; }

        /// <summary>
        /// The provider's own one-line text when it gave one; otherwise "street, zip city, country"
        /// from the parts that are set.
        /// </summary>
        public string FormattedAddress
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(this.formattedAddress))
                {
                    return this.formattedAddress;
                }

                var parts = new List<string>
                {
                    this.Address,
                    string.Join(" ", new[] { this.Zipcode, this.City }.Where(x => !string.IsNullOrWhiteSpace(x))),
                    this.Country
                };
                return string.Join(", ", parts.Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()));
            }

            set
            {
                this.formattedAddress = value;
            }
        }

        public override string ToString()
        {
            return this.FormattedAddress;
        }
    }
}
