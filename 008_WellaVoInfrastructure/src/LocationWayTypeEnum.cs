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
        Default = To
    }
}
