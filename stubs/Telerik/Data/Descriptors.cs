// Stand-in for Telerik UI for WPF: Telerik.Windows.Data's group interface and member sort and group
// descriptors.
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Telerik.Windows.Data
{
    public interface IGroup
    {
        object Key { get; }

        IEnumerable Items { get; }

        IEnumerable<IGroup> Subgroups { get; }
    }

    public class SortDescriptor
    {
        public string Member { get; set; }

        public ListSortDirection SortDirection { get; set; }
    }

    public class GroupDescriptor
    {
        public string Member { get; set; }

        public ListSortDirection? SortDirection { get; set; }
    }
}
