namespace WellaVo.Infrastructure
{
    using System;

    /// <summary>
    /// Base of the address search providers; SearchCompleted carries no data, GetData does.
    /// </summary>
    public abstract class SearchAddressProviderBase : ISearchAddressProvider
    {
        public event EventHandler<EventArgs> SearchCompleted;

        public abstract void Search(string address, LocationWayTypeEnum wayType);

        public abstract void Initialize();

        public abstract SearchResponse GetData();

        protected virtual void OnSearchCompleted(string json)
        {
            this.SearchCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
