// Stand-in for Telerik UI for WPF: RadTimeline, a WPF ListBox that lays its items out along a time axis:
// each item starts at the value of its StartPath and spans its DurationPath, within the VisiblePeriod
// (or PeriodStart to PeriodEnd), items of one GroupPath value sharing a row; and SelectionRange, a start
// and an end.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public struct SelectionRange<T>
    {
        public SelectionRange(T start, T end)
        {
            this.Start = start;
            this.End = end;
        }

        public T Start { get; }

        public T End { get; }
    }

    /// <summary>
    /// Unlike Telerik's RadTimeline, this stub draws no time ruler, interval labels, group headers
    /// or zoom slider. It only lays the item containers out as bars, with one fixed-height row for
    /// each group value.
    /// </summary>
    public class RadTimeline : ListBox
    {
        public static readonly DependencyProperty PeriodStartProperty =
            DependencyProperty.Register("PeriodStart", typeof(DateTime), typeof(RadTimeline), new FrameworkPropertyMetadata(DateTime.Today, FrameworkPropertyMetadataOptions.AffectsArrange, OnPeriodChanged));

        public static readonly DependencyProperty PeriodEndProperty =
            DependencyProperty.Register("PeriodEnd", typeof(DateTime), typeof(RadTimeline), new FrameworkPropertyMetadata(DateTime.Today.AddDays(7), FrameworkPropertyMetadataOptions.AffectsArrange, OnPeriodChanged));

        public static readonly DependencyProperty VisiblePeriodProperty =
            DependencyProperty.Register("VisiblePeriod", typeof(SelectionRange<DateTime>?), typeof(RadTimeline), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPeriodChanged));

        public static readonly DependencyProperty StartPathProperty =
            DependencyProperty.Register("StartPath", typeof(string), typeof(RadTimeline), new FrameworkPropertyMetadata(null, OnPeriodChanged));

        public static readonly DependencyProperty DurationPathProperty =
            DependencyProperty.Register("DurationPath", typeof(string), typeof(RadTimeline), new FrameworkPropertyMetadata(null, OnPeriodChanged));

        public static readonly DependencyProperty GroupPathProperty =
            DependencyProperty.Register("GroupPath", typeof(string), typeof(RadTimeline), new FrameworkPropertyMetadata(null, OnPeriodChanged));

        public RadTimeline()
        {
            this.ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(TimelinePanel)));
            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Disabled);
        }

        public DateTime PeriodStart
        {
            get { return (DateTime)this.GetValue(PeriodStartProperty); }
            set { this.SetValue(PeriodStartProperty, value); }
        }

        public DateTime PeriodEnd
        {
            get { return (DateTime)this.GetValue(PeriodEndProperty); }
            set { this.SetValue(PeriodEndProperty, value); }
        }

        public SelectionRange<DateTime>? VisiblePeriod
        {
            get { return (SelectionRange<DateTime>?)this.GetValue(VisiblePeriodProperty); }
            set { this.SetValue(VisiblePeriodProperty, value); }
        }

        public string StartPath
        {
            get { return (string)this.GetValue(StartPathProperty); }
            set { this.SetValue(StartPathProperty, value); }
        }

        public string DurationPath
        {
            get { return (string)this.GetValue(DurationPathProperty); }
            set { this.SetValue(DurationPathProperty, value); }
        }

        public string GroupPath
        {
            get { return (string)this.GetValue(GroupPathProperty); }
            set { this.SetValue(GroupPathProperty, value); }
        }

        /// <summary>The item's group value, or the item itself when no GroupPath is set.</summary>
        internal object GetGroup(object item)
        {
            return string.IsNullOrEmpty(this.GroupPath) ? item : Read(item, this.GroupPath);
        }

        /// <summary>The start and end of an item's bar, read through StartPath and DurationPath.</summary>
        internal bool TryGetSpan(object item, out DateTime start, out DateTime end)
        {
            start = end = default(DateTime);
            var startValue = Read(item, this.StartPath) as DateTime?;
            if (startValue == null)
            {
                return false;
            }
            start = startValue.Value;
            var duration = Read(item, this.DurationPath);
            // An item with no duration gets a bar as wide as its own desired size in this stub.
            // Telerik's RadTimeline shows such an item as an instant item instead.
            end = duration is TimeSpan span ? start + span : duration is DateTime until ? until : start;
            return true;
        }

        internal void GetRange(out DateTime start, out DateTime end)
        {
            start = this.VisiblePeriod?.Start ?? this.PeriodStart;
            end = this.VisiblePeriod?.End ?? this.PeriodEnd;
        }

        private static object Read(object item, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            object value = item;
            foreach (var part in path.Split('.'))
            {
                value = value?.GetType().GetProperty(part)?.GetValue(value);
            }
            return value;
        }

        private static void OnPeriodChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            foreach (var panel in ((RadTimeline)d).ChildrenOfType<TimelinePanel>())
            {
                panel.InvalidateMeasure();
            }
        }
    }

    /// <summary>Arranges the timeline's items as bars on the time axis, one row for each group.</summary>
    internal class TimelinePanel : Panel
    {
        private const double RowHeight = 22;

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (UIElement child in this.InternalChildren)
            {
                child.Measure(new Size(double.PositiveInfinity, RowHeight));
            }
            var width = double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width;
            int rowCount;
            this.GetRows(out rowCount);
            return new Size(width, rowCount * RowHeight);
        }

        /// <summary>Each child's row: children whose items share a group value share a row.</summary>
        private int[] GetRows(out int rowCount)
        {
            var timeline = this.ParentOfType<RadTimeline>();
            var groups = new System.Collections.Generic.List<object>();
            var rows = new int[this.InternalChildren.Count];
            for (var i = 0; i < rows.Length; i++)
            {
                var item = (this.InternalChildren[i] as FrameworkElement)?.DataContext;
                var group = timeline == null ? item : timeline.GetGroup(item);
                rows[i] = groups.FindIndex(x => Equals(x, group));
                if (rows[i] < 0)
                {
                    rows[i] = groups.Count;
                    groups.Add(group);
                }
            }
            rowCount = groups.Count;
            return rows;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var timeline = this.ParentOfType<RadTimeline>();
            DateTime from = DateTime.Today, to = DateTime.Today.AddDays(1);
            timeline?.GetRange(out from, out to);
            var ticks = Math.Max(1, (to - from).Ticks);
            int rowCount;
            var rows = this.GetRows(out rowCount);
            for (var i = 0; i < this.InternalChildren.Count; i++)
            {
                var child = this.InternalChildren[i];
                var item = (child as FrameworkElement)?.DataContext;
                DateTime start, end;
                if (timeline == null || !timeline.TryGetSpan(item, out start, out end))
                {
                    child.Arrange(new Rect(0, rows[i] * RowHeight, child.DesiredSize.Width, RowHeight));
                    continue;
                }
                var left = (start - from).Ticks * finalSize.Width / ticks;
                var width = Math.Max(child.DesiredSize.Width, (end - start).Ticks * finalSize.Width / ticks);
                child.Arrange(new Rect(left, rows[i] * RowHeight, width, RowHeight));
            }
            return finalSize;
        }
    }
}
