/*
 * Defines the Prism event and its payload that report a pane being added to or removed from the
 * main area.
 */
using Microsoft.Practices.Prism.PubSubEvents;
using Telerik.Windows.Controls;

namespace WellaVo.Infrastructure.Forms
{
    public class MainAreaTabChangedEventArgs
    {
        public RadPane Pane { get; set; }
        public PaneAction Action { get; set; }
    }

    public class MainAreaTabChangedEvent : PubSubEvent<MainAreaTabChangedEventArgs>
    {
    }
}
