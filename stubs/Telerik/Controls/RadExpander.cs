// Stand-in for Telerik UI for WPF: RadExpander, a WPF Expander whose Expanded and Collapsed events carry
// RadRoutedEventArgs.
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public class RadExpander : Expander
    {
        public static new readonly RoutedEvent ExpandedEvent =
            EventManager.RegisterRoutedEvent("Expanded", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadExpander));

        public static new readonly RoutedEvent CollapsedEvent =
            EventManager.RegisterRoutedEvent("Collapsed", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadExpander));

        public new event RadRoutedEventHandler Expanded
        {
            add { this.AddHandler(ExpandedEvent, value); }
            remove { this.RemoveHandler(ExpandedEvent, value); }
        }

        public new event RadRoutedEventHandler Collapsed
        {
            add { this.AddHandler(CollapsedEvent, value); }
            remove { this.RemoveHandler(CollapsedEvent, value); }
        }

        protected override void OnExpanded()
        {
            base.OnExpanded();
            this.RaiseEvent(new RadRoutedEventArgs(ExpandedEvent, this));
        }

        protected override void OnCollapsed()
        {
            base.OnCollapsed();
            this.RaiseEvent(new RadRoutedEventArgs(CollapsedEvent, this));
        }
    }
}
