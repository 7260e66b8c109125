namespace WellaVo.Infrastructure
{
    /// <summary>
    /// Starts at 1, so a default 0 is neither From nor To.
    /// </summary>
    public enum LocationWayTypeEnum
    {
        From = 1,
        To = 2,
        Search = 3,
        Default = To,
        PICKUP = From,
        DESTINATION = To,
        DestinationPoint = To,
        // A vehicle's own position on the road, looked up on the PTV map: neither end of a route.
        Road = 4
    }
}
