// Stand-in for Telerik UI for WPF: RadDocking, a WPF ContentControl showing its DocumentHost. It finds
// its panes in its pane groups, raises ActivePaneChanged when a group selects another pane and Close
// when a pane's close button is pressed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Telerik.Windows.Controls.Docking;

namespace Telerik.Windows.Controls
{
    public class RadDocking : ContentControl
    {
        public static readonly DependencyProperty DocumentHostProperty =
            DependencyProperty.Register("DocumentHost", typeof(object), typeof(RadDocking), new PropertyMetadata(null, OnDocumentHostChanged));

        public static readonly RoutedUICommand ClosePaneCommand = new RoutedUICommand("Close", "ClosePane", typeof(RadDocking));

        private RadPane activePane;

        public RadDocking()
        {
            this.AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(this.OnGroupSelectionChanged));
            this.CommandBindings.Add(new CommandBinding(ClosePaneCommand, this.OnClosePane));
        }

        public event EventHandler<StateChangeEventArgs> Close;

        public event EventHandler<ActivePangeChangedEventArgs> ActivePaneChanged;

        public object DocumentHost
        {
            get { return this.GetValue(DocumentHostProperty); }
            set { this.SetValue(DocumentHostProperty, value); }
        }

        public RadPane ActivePane
        {
            get
            {
                return this.activePane;
            }
            set
            {
                if (value != null)
                {
                    value.IsSelected = true;
                }
                this.SetActivePane(value);
            }
        }

        /// <summary>Every pane in the pane groups under this docking.</summary>
        public IEnumerable<RadPane> Panes => FindGroups(this).SelectMany(g => g.Items.OfType<RadPane>()).ToList();

        internal void SetActivePane(RadPane pane)
        {
            if (ReferenceEquals(pane, this.activePane))
            {
                return;
            }
            var old = this.activePane;
            this.activePane = pane;
            if (old != null)
            {
                old.IsActive = false;
            }
            if (pane != null)
            {
                pane.IsActive = true;
            }
            this.ActivePaneChanged?.Invoke(this, new ActivePangeChangedEventArgs(old, pane));
        }

        private static IEnumerable<RadPaneGroup> FindGroups(DependencyObject parent)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                if (child is RadPaneGroup group)
                {
                    yield return group;
                }
                foreach (var inner in FindGroups(child))
                {
                    yield return inner;
                }
            }
        }

        private static void OnDocumentHostChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RadDocking)d).Content = e.NewValue;
        }

        private void OnGroupSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.OriginalSource is RadPaneGroup group)
            {
                this.SetActivePane(group.SelectedItem as RadPane);
            }
        }

        private void OnClosePane(object sender, ExecutedRoutedEventArgs e)
        {
            var pane = e.Parameter as RadPane ?? (e.OriginalSource as DependencyObject)?.GetVisualParent<RadPane>();
            if (pane != null && pane.CanUserClose)
            {
                this.Close?.Invoke(this, new StateChangeEventArgs(new[] { pane }));
            }
        }
    }
}

namespace Telerik.Windows.Controls.Docking
{
    public class StateChangeEventArgs : RadRoutedEventArgs
    {
        public StateChangeEventArgs(IEnumerable<RadPane> panes)
        {
            this.Panes = panes;
        }

        public IEnumerable<RadPane> Panes { get; }
    }

    public class ActivePangeChangedEventArgs : RadRoutedEventArgs
    {
        public ActivePangeChangedEventArgs(RadPane oldPane, RadPane newPane)
        {
            this.OldPane = oldPane;
            this.NewPane = newPane;
        }

        public RadPane OldPane { get; }

        public RadPane NewPane { get; }
    }
}
