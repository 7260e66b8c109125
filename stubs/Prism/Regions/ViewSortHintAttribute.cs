// Stand-in for Prism 5's Microsoft.Practices.Prism.Regions.ViewSortHintAttribute.
using System;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Orders the view among the views of its region; hints are compared as ordinal strings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ViewSortHintAttribute : Attribute
    {
        public ViewSortHintAttribute(string hint)
        {
            this.Hint = hint;
        }

        public string Hint { get; }
    }
}
