using System.Collections.Specialized;
using Microsoft.Practices.Prism.Regions;
using Telerik.Windows.Controls;

namespace WellaVo
{
    /// <summary>
    /// Hosts a Prism region on a RadPaneGroup: each view added to the region becomes a pane of the
    /// group, a removed view leaves it, a pane taken out of the group leaves the region, and an
    /// activated view becomes the selected pane.
    /// </summary>
    public class RadPaneGroupRegionAdapter : RegionAdapterBase<RadPaneGroup>
    {
        public RadPaneGroupRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, RadPaneGroup regionTarget)
        {
            region.Views.CollectionChanged += (sender, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (RadPane pane in e.NewItems)
                    {
                        // Panes are shared parts: one that the login hid comes back shown.
                        pane.IsHidden = false;
                        regionTarget.Items.Add(pane);
                    }
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (RadPane pane in e.OldItems)
                    {
                        pane.RemoveFromParent();
                    }
                }
            };
            ((INotifyCollectionChanged)regionTarget.Items).CollectionChanged += (sender, e) =>
            {
                // A pane taken out of the group (as the login does with the open panes) leaves the
                // region too, so navigating to it again adds it back.
                if (e.Action == NotifyCollectionChangedAction.Remove)
                {
                    foreach (var pane in e.OldItems)
                    {
                        if (region.Views.Contains(pane))
                        {
                            region.Remove(pane);
                        }
                    }
                }
            };
            regionTarget.SelectionChanged += (sender, e) =>
            {
                // The pane the user selects becomes the active view, so activating another one
                // later selects that one.
                if (e.OriginalSource == regionTarget && regionTarget.SelectedItem != null && region.Views.Contains(regionTarget.SelectedItem))
                {
                    region.Activate(regionTarget.SelectedItem);
                }
            };
            region.ActiveViews.CollectionChanged += (sender, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add)
                {
                    foreach (RadPane pane in e.NewItems)
                    {
                        pane.IsSelected = true;
                    }
                }
            };
        }

        protected override IRegion CreateRegion()
        {
            return new SingleActiveRegion();
        }
    }
}
