// Stand-in for Prism 5's Microsoft.Practices.Prism.Regions: Region, SingleActiveRegion, AllActiveRegion
// and the observable views collection they expose.
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// A region where any number of views can be active.
    /// </summary>
    public class Region : IRegion
    {
        private readonly ObservableCollection<object> views = new ObservableCollection<object>();
        private readonly ObservableCollection<object> activeViews = new ObservableCollection<object>();

        public Region()
        {
            this.Views = new ViewsCollection(this.views);
            this.ActiveViews = new ViewsCollection(this.activeViews);
            this.Behaviors = new RegionBehaviorCollection(this);
        }

        public string Name { get; set; }

        public IViewsCollection Views { get; }

        public IViewsCollection ActiveViews { get; }

        public IRegionBehaviorCollection Behaviors { get; }

        public IRegionManager RegionManager { get; set; }

        /// <summary>
        /// Adds the view at its place by ViewSortHint; views without a hint follow those with one,
        /// and equal hints keep the order in which they were added.
        /// </summary>
        public virtual IRegionManager Add(object view)
        {
            if (view == null)
            {
                throw new ArgumentNullException(nameof(view));
            }
            if (this.views.Contains(view))
            {
                throw new InvalidOperationException("The view is already in region '" + this.Name + "'.");
            }
            int index = 0;
            while (index < this.views.Count && CompareSortHints(this.views[index], view) <= 0)
            {
                index++;
            }
            this.views.Insert(index, view);
            return this.RegionManager;
        }

        public virtual void Remove(object view)
        {
            if (!this.views.Contains(view))
            {
                throw new ArgumentException("The view is not in region '" + this.Name + "'.", nameof(view));
            }
            this.activeViews.Remove(view);
            this.views.Remove(view);
        }

        public virtual void Activate(object view)
        {
            if (!this.views.Contains(view))
            {
                throw new ArgumentException("The view is not in region '" + this.Name + "'.", nameof(view));
            }
            if (!this.activeViews.Contains(view))
            {
                this.activeViews.Add(view);
            }
        }

        public virtual void Deactivate(object view)
        {
            this.activeViews.Remove(view);
        }

        /// <summary>
        /// Only the part before '?' is used and the query is dropped. Unlike Prism 5's navigation
        /// service, no INavigationAware or IConfirmNavigationRequest callbacks run and no journal
        /// entry is made.
        /// </summary>
        public void RequestNavigate(Uri source)
        {
            string target = source.OriginalString;
            int queryStart = target.IndexOf('?');
            if (queryStart >= 0)
            {
                target = target.Substring(0, queryStart);
            }
            var view = this.views.FirstOrDefault(v => v.GetType().Name == target || v.GetType().FullName == target);
            if (view == null)
            {
                view = ServiceLocator.Current.GetInstance<object>(target);
                if (!this.views.Contains(view))
                {
                    this.Add(view);
                }
            }
            this.Activate(view);
        }

        private static int CompareSortHints(object x, object y)
        {
            string hintX = x.GetType().GetCustomAttribute<ViewSortHintAttribute>(true)?.Hint;
            string hintY = y.GetType().GetCustomAttribute<ViewSortHintAttribute>(true)?.Hint;
            if (hintX == null || hintY == null)
            {
                // A view without a hint sorts after a hinted one here; Prism 5's default
                // comparison puts views without a hint first.
                return hintX == null ? (hintY == null ? 0 : 1) : -1;
            }
            return string.CompareOrdinal(hintX, hintY);
        }
    }

    /// <summary>
    /// A region where at most one view is active: activating a view deactivates the others.
    /// </summary>
    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            foreach (var active in this.ActiveViews.ToList())
            {
                if (active != view)
                {
                    this.Deactivate(active);
                }
            }
            base.Activate(view);
        }
    }

    /// <summary>
    /// A region where every view is active from the moment it is added.
    /// </summary>
    public class AllActiveRegion : Region
    {
        /// <summary>
        /// Deactivate is not overridden, so a view in this region can still be deactivated; Prism
        /// 5's AllActiveRegion throws InvalidOperationException from Deactivate.
        /// </summary>
        public override IRegionManager Add(object view)
        {
            var regionManager = base.Add(view);
            this.Activate(view);
            return regionManager;
        }
    }

    public class ViewsCollection : ReadOnlyObservableCollection<object>, IViewsCollection
    {
        public ViewsCollection(ObservableCollection<object> list)
            : base(list)
        {
        }
    }
}
