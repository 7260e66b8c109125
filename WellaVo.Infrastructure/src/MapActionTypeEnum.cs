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
        GetAdressfromLocation = ReverseGeocoding,
        // The fleet's map and route form: a finished geocoding or route and an error under their
        // names; NONE is no action (the uninitialized value); GeocodeStart is a geocoding that has
        // only begun, which MapAction does not raise.
        NONE = Error,
        ShowError = Error,
        GeocodeFinish = Geocoding,
        FIND_ROUTE = Route,
        RouteEventAppointed = Route,
        GeocodeStart = 4
    }
}
