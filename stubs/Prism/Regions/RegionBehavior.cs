// Stand-in for Prism 5's Microsoft.Practices.Prism.Regions: region behaviours, the collection a region
// keeps them in, and the factory that creates the default ones for each new region.
using System;
using System.Collections;
using System.Collections.Generic;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionBehavior
    {
        IRegion Region { get; set; }

        void Attach();
    }

    /// <summary>
    /// Base for behaviours: the region sets Region, then calls Attach, which runs OnAttach.
    /// </summary>
    public abstract class RegionBehavior : IRegionBehavior
    {
        public IRegion Region { get; set; }

        public bool IsAttached { get; private set; }

        public void Attach()
        {
            this.IsAttached = true;
            this.OnAttach();
        }

        protected abstract void OnAttach();
    }

    public interface IRegionBehaviorCollection : IEnumerable<KeyValuePair<string, IRegionBehavior>>
    {
        IRegionBehavior this[string key] { get; }

        void Add(string key, IRegionBehavior regionBehavior);

        bool ContainsKey(string key);
    }

    public class RegionBehaviorCollection : IRegionBehaviorCollection
    {
        private readonly IRegion region;
        private readonly Dictionary<string, IRegionBehavior> behaviors = new Dictionary<string, IRegionBehavior>();

        public RegionBehaviorCollection(IRegion region)
        {
            this.region = region;
        }

        public IRegionBehavior this[string key] => this.behaviors[key];

        /// <summary>
        /// Keeps the behaviour under its key and attaches it to the region.
        /// </summary>
        public void Add(string key, IRegionBehavior regionBehavior)
        {
            if (this.behaviors.ContainsKey(key))
            {
                throw new ArgumentException("A behavior with key '" + key + "' is already in the region.", nameof(key));
            }
            this.behaviors.Add(key, regionBehavior);
            regionBehavior.Region = this.region;
            regionBehavior.Attach();
        }

        public bool ContainsKey(string key)
        {
            return this.behaviors.ContainsKey(key);
        }

        public IEnumerator<KeyValuePair<string, IRegionBehavior>> GetEnumerator()
        {
            return this.behaviors.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }

    /// <summary>
    /// The behaviour types that every new region gets, by key.
    /// </summary>
    public interface IRegionBehaviorFactory : IEnumerable<string>
    {
        void AddIfMissing(string behaviorKey, Type behaviorType);

        bool ContainsKey(string behaviorKey);

        IRegionBehavior CreateFromKey(string key);
    }

    public class RegionBehaviorFactory : IRegionBehaviorFactory
    {
        private readonly List<string> keys = new List<string>();
        private readonly Dictionary<string, Type> behaviorTypes = new Dictionary<string, Type>();

        public void AddIfMissing(string behaviorKey, Type behaviorType)
        {
            if (!typeof(IRegionBehavior).IsAssignableFrom(behaviorType))
            {
                throw new ArgumentException(behaviorType + " is not a region behavior.", nameof(behaviorType));
            }
            if (!this.behaviorTypes.ContainsKey(behaviorKey))
            {
                this.keys.Add(behaviorKey);
                this.behaviorTypes.Add(behaviorKey, behaviorType);
            }
        }

        public bool ContainsKey(string behaviorKey)
        {
            return this.behaviorTypes.ContainsKey(behaviorKey);
        }

        /// <summary>
        /// Creates the behaviour through the service locator, so its imports are satisfied.
        /// </summary>
        public IRegionBehavior CreateFromKey(string key)
        {
            return (IRegionBehavior)ServiceLocator.Current.GetInstance(this.behaviorTypes[key]);
        }

        public IEnumerator<string> GetEnumerator()
        {
            return this.keys.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
