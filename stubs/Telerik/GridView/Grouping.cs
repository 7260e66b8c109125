// Stand-in for Telerik UI for WPF: the grid's groups (IGroup over the DataGrid view's groups), group
// rows, item collection, and its column sort and group descriptors.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls.GridView
{
    public class ColumnSortDescriptor
    {
        public GridViewColumn Column { get; set; }

        public ListSortDirection SortDirection { get; set; }
    }

    public class ColumnGroupDescriptor
    {
        public GridViewColumn Column { get; set; }

        public ListSortDirection? SortDirection { get; set; }
    }

    public class GridViewGroupRow
    {
        internal GridViewGroupRow(IGroup group, bool isExpanded)
        {
            this.Group = group;
            this.IsExpanded = isExpanded;
        }

        public IGroup Group { get; }

        public bool IsExpanded { get; }
    }

    /// <summary>A group of the grid's view, named by its key.</summary>
    internal class GridViewGroup : IGroup
    {
        internal GridViewGroup(CollectionViewGroup inner)
        {
            this.Inner = inner;
        }

        public object Key => this.Inner.Name;

        public IEnumerable Items => this.Inner.Items;

        public IEnumerable<IGroup> Subgroups => this.Inner.IsBottomLevel
            ? Enumerable.Empty<IGroup>()
            : this.Inner.Items.OfType<CollectionViewGroup>().Select(g => (IGroup)new GridViewGroup(g)).ToList();

        internal CollectionViewGroup Inner { get; }

        public override string ToString()
        {
            return "Key=" + this.Key + ";";
        }
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>The grid's items as the WPF DataGrid holds them, with their groups as IGroup.</summary>
    public class GridViewItemCollection : IEnumerable
    {
        private readonly ItemCollection items;

        internal GridViewItemCollection(ItemCollection items)
        {
            this.items = items;
        }

        public int Count => this.items.Count;

        public object this[int index] => this.items[index];

        public IList Groups => this.items.Groups?.OfType<CollectionViewGroup>().Select(g => (IGroup)new GridView.GridViewGroup(g)).ToList();

        public int IndexOf(object item)
        {
            return this.items.IndexOf(item);
        }

        public IEnumerator GetEnumerator()
        {
            return ((IEnumerable)this.items).GetEnumerator();
        }
    }
}
