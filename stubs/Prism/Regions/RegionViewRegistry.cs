// Stand-in for Prism 5's Microsoft.Practices.Prism.Regions view registry and AutoPopulateRegionBehavior,
// which together carry out RegisterViewWithRegion.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Remembers which view types belong in which region.
    /// </summary>
    public class RegionViewRegistry
    {
        private readonly List<KeyValuePair<string, Type>> registrations = new List<KeyValuePair<string, Type>>();

        /// <summary>Raised with the region name and view type of each new registration.</summary>
        public event Action<string, Type> ContentRegistered;

        public void RegisterViewWithRegion(string regionName, Type viewType)
        {
            this.registrations.Add(new KeyValuePair<string, Type>(regionName, viewType));
            this.ContentRegistered?.Invoke(regionName, viewType);
        }

        public IEnumerable<Type> GetContents(string regionName)
        {
            return this.registrations.FindAll(r => r.Key == regionName).ConvertAll(r => r.Value);
        }
    }

    /// <summary>
    /// Fills its region with the views registered for it, now and when registered later; each view
    /// is created through the service locator.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AutoPopulateRegionBehavior : RegionBehavior
    {
        public const string BehaviorKey = "AutoPopulate";

        private readonly RegionViewRegistry registry;

        [ImportingConstructor]
        public AutoPopulateRegionBehavior(RegionViewRegistry registry)
        {
            this.registry = registry;
        }

        protected override void OnAttach()
        {
            foreach (var viewType in this.registry.GetContents(this.Region.Name))
            {
                this.AddView(viewType);
            }
            this.registry.ContentRegistered += this.OnContentRegistered;
        }

        private void OnContentRegistered(string regionName, Type viewType)
        {
            if (regionName == this.Region.Name)
            {
                this.AddView(viewType);
            }
        }

        private void AddView(Type viewType)
        {
            var view = ServiceLocator.Current.GetInstance(viewType);
            if (!this.Region.Views.Contains(view))
            {
                this.Region.Add(view);
            }
        }
    }
}
