// Stand-in for Telerik UI for WPF: namespaces the project's code imports without using a type from
// them; each needs a type in the assembly so that the import resolves.
namespace Telerik.Windows.Controls.Ribbon
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Controls.Map.Layers
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Controls.DateTimePicker
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Controls.ScheduleView
{
    /// <summary>Keeps the XAML namespace map's ScheduleView entry resolvable in generated code.</summary>
    internal static class XmlnsDefinitionsAnchor
    {
    }
}

namespace Telerik.Windows.Controls.TreeListView
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Controls.Input
{
    internal static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Controls.Data.DataForm
{
    internal static class NamespaceMarker
    {
    }
}
