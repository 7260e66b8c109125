// Stands in for Telerik's ScheduleView resources: a resource type (such as "Skills") and the resources of
// that type that appointments can be grouped by.
namespace Telerik.Windows.Controls.ScheduleView
{
    using System.Collections.ObjectModel;

    public class ResourceType
    {
        public ResourceType(string name)
        {
            this.Name = name;
        }

        public string Name { get; }

        public string DisplayName { get; set; }

        public ObservableCollection<Resource> Resources { get; } = new ObservableCollection<Resource>();
    }

    public class Resource
    {
        public Resource(string resourceName, string resourceType)
        {
            this.ResourceName = resourceName;
            this.ResourceType = resourceType;
        }

        public string ResourceName { get; }

        public string ResourceType { get; }

        public string DisplayName { get; set; }

        public override string ToString()
        {
            return this.DisplayName ?? this.ResourceName;
        }
    }
}
