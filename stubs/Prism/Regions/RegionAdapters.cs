// Stand-in for Prism 5's Microsoft.Practices.Prism.Regions region adapters: RegionAdapterBase<T>, the
// adapters for ContentControl, Selector and ItemsControl, and RegionAdapterMappings.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }

    /// <summary>
    /// Creates a region for a control of type T, joins the two, and attaches the region behaviours.
    /// </summary>
    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        protected RegionAdapterBase(IRegionBehaviorFactory regionBehaviorFactory)
        {
            this.RegionBehaviorFactory = regionBehaviorFactory;
        }

        public IRegionBehaviorFactory RegionBehaviorFactory { get; set; }

        public IRegion Initialize(T regionTarget, string regionName)
        {
            if (regionTarget == null)
            {
                throw new ArgumentNullException(nameof(regionTarget));
            }
            var region = this.CreateRegion();
            region.Name = regionName;
            this.Adapt(region, regionTarget);
            this.AttachBehaviors(region, regionTarget);
            foreach (string key in this.RegionBehaviorFactory)
            {
                if (!region.Behaviors.ContainsKey(key))
                {
                    region.Behaviors.Add(key, this.RegionBehaviorFactory.CreateFromKey(key));
                }
            }
            return region;
        }

        IRegion IRegionAdapter.Initialize(object regionTarget, string regionName)
        {
            var target = regionTarget as T;
            if (target == null)
            {
                throw new InvalidOperationException("The adapter " + this.GetType().Name + " cannot adapt " + regionTarget?.GetType().Name + ".");
            }
            return this.Initialize(target, regionName);
        }

        /// <summary>
        /// Adds behaviours that this adapter needs; the factory's default behaviours follow.
        /// </summary>
        protected virtual void AttachBehaviors(IRegion region, T regionTarget)
        {
        }

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }

    /// <summary>
    /// Shows the region's active view as the control's content; the first view added is activated.
    /// </summary>
    public class ContentControlRegionAdapter : RegionAdapterBase<ContentControl>
    {
        public ContentControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, ContentControl regionTarget)
        {
            region.ActiveViews.CollectionChanged += (sender, e) => regionTarget.Content = region.ActiveViews.FirstOrDefault();
            region.Views.CollectionChanged += (sender, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add && !region.ActiveViews.Any())
                {
                    region.Activate(e.NewItems[0]);
                }
            };
        }

        protected override IRegion CreateRegion()
        {
            return new SingleActiveRegion();
        }
    }

    /// <summary>
    /// Lists the region's views as the selector's items, and keeps its selection and the active view
    /// the same.
    /// </summary>
    public class SelectorRegionAdapter : RegionAdapterBase<Selector>
    {
        public SelectorRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, Selector regionTarget)
        {
            regionTarget.ItemsSource = region.Views;
            bool updating = false;
            regionTarget.SelectionChanged += (sender, e) =>
            {
                if (updating || e.OriginalSource != regionTarget)
                {
                    return;
                }
                updating = true;
                foreach (var item in e.RemovedItems)
                {
                    if (region.ActiveViews.Contains(item))
                    {
                        region.Deactivate(item);
                    }
                }
                foreach (var item in e.AddedItems)
                {
                    if (region.Views.Contains(item) && !region.ActiveViews.Contains(item))
                    {
                        region.Activate(item);
                    }
                }
                updating = false;
            };
            region.ActiveViews.CollectionChanged += (sender, e) =>
            {
                if (updating)
                {
                    return;
                }
                updating = true;
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    regionTarget.SelectedItem = e.NewItems[0];
                }
                else if (e.OldItems != null && e.OldItems.Contains(regionTarget.SelectedItem))
                {
                    regionTarget.SelectedItem = null;
                }
                updating = false;
            };
        }

        protected override IRegion CreateRegion()
        {
            return new SingleActiveRegion();
        }
    }

    /// <summary>
    /// Lists every view of the region as the control's items.
    /// </summary>
    public class ItemsControlRegionAdapter : RegionAdapterBase<ItemsControl>
    {
        public ItemsControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, ItemsControl regionTarget)
        {
            regionTarget.ItemsSource = region.Views;
        }

        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }
    }

    /// <summary>
    /// Which adapter serves which control type; a control gets the adapter of its nearest mapped
    /// base type.
    /// </summary>
    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> mappings = new Dictionary<Type, IRegionAdapter>();

        public void RegisterMapping(Type controlType, IRegionAdapter adapter)
        {
            if (this.mappings.ContainsKey(controlType))
            {
                throw new InvalidOperationException("A region adapter is already registered for " + controlType + ".");
            }
            this.mappings.Add(controlType, adapter);
        }

        public IRegionAdapter GetMapping(Type controlType)
        {
            for (var type = controlType; type != null; type = type.BaseType)
            {
                IRegionAdapter adapter;
                if (this.mappings.TryGetValue(type, out adapter))
                {
                    return adapter;
                }
            }
            throw new KeyNotFoundException("No region adapter is registered for " + controlType + ".");
        }
    }
}
