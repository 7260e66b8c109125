namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Error is 0, so an uninitialized action reads as an error.
    /// </summary>
    public enum MapActionTypeEnum
    {
        Error = 0,
        Geocoding = 1,
        ReverseGeocoding = 2,
        Route = 3,
        // The booking form's travel line: a finished route carries its distance.
        Distance = Route,
        FailGeocode = Error,
        ErrorOccured = Error,
        APIError = Error,
        Geocode = Geocoding,
        ReverseGeocode = ReverseGeocoding,
        Reverse = ReverseGeocoding,
        GetAdressfromLocation = ReverseGeocoding
    }
}
