// Stand-in for Telerik UI for WPF: Telerik.Windows.Data's group interface.
using System.Collections;
using System.Collections.Generic;

namespace Telerik.Windows.Data
{
    public interface IGroup
    {
        object Key { get; }

        IEnumerable Items { get; }

        IEnumerable<IGroup> Subgroups { get; }
    }
}
