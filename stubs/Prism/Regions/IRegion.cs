// Stand-in for Prism 5's Microsoft.Practices.Prism.Regions: the region and views collection interfaces.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// A named place in the shell that holds views, some of them active.
    /// </summary>
    public interface IRegion
    {
        string Name { get; set; }

        /// <summary>The views, ordered by their ViewSortHint.</summary>
        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        IRegionBehaviorCollection Behaviors { get; }

        IRegionManager RegionManager { get; set; }

        IRegionManager Add(object view);

        void Remove(object view);

        void Activate(object view);

        void Deactivate(object view);

        /// <summary>
        /// Shows the view named by the URI: one already in the region whose type name matches, or
        /// else the one exported under that contract name, which is added first.
        /// </summary>
        void RequestNavigate(Uri source);
    }

    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }
}
