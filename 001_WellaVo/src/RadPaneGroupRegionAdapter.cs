using System.Collections.Specialized;
using Microsoft.Practices.Prism.Regions;
using Telerik.Windows.Controls;

namespace WellaVo
{
    /// <summary>
    /// Hosts a Prism region on a RadPaneGroup: each view added to the region becomes a pane of the
    /// group, a removed view leaves it, and an activated view becomes the selected pane.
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
            return new Region();
        }
    }
}
