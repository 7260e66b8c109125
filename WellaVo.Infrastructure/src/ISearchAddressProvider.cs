/*
 * Address search contract: Search starts a query, SearchCompleted signals the end, and GetData
 * returns the results.
 */
using System;

namespace WellaVo.Infrastructure
{
    public interface ISearchAddressProvider
    {
        event EventHandler<EventArgs> SearchCompleted;

        void Search(string address, LocationWayTypeEnum wayType);

        void Initialize();

        SearchResponse GetData();
    }
}
