namespace WellaVo.Infrastructure
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The addresses that an address search found, or the error when it found none.
    /// </summary>
    public class SearchResponse
    {
        public List<ApiAddress> Addesses { get; set; }

        public Exception Error { get; set; }

        public LocationWayTypeEnum WayType { get; set; }
    }
}
