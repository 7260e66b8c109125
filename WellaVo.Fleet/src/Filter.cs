namespace WellaVo.Fleet
{
    /// <summary>
    /// The route list filters that the map ribbon's filter buttons hand to ViewFilterChangeCommand.
    /// </summary>
    public static class Filter
    {
        public const string All = "All";
        public const string Open = "Open";
        public const string Uninvoiced = "Uninvoiced";
    }
}
