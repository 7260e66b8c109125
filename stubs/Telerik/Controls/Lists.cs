// Stand-in for Telerik UI for WPF: RadListBox, RadTabControl and RadCalendar, the WPF ListBox,
// TabControl and Calendar with their item containers; the tab control's SelectionChanged carries
// RadSelectionChangedEventArgs and the calendar's DisplayMode is the month, year or decade view.
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Calendar;

namespace Telerik.Windows.Controls
{
    public class RadListBox : ListBox
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadListBoxItem();
        }
    }

    public class RadListBoxItem : ListBoxItem
    {
    }

    public delegate void RadSelectionChangedEventHandler(object sender, RadSelectionChangedEventArgs e);

    public class RadSelectionChangedEventArgs : SelectionChangedEventArgs
    {
        public RadSelectionChangedEventArgs(RoutedEvent routedEvent, IList removedItems, IList addedItems)
            : base(routedEvent, removedItems, addedItems)
        {
        }
    }

    public class RadTabControl : TabControl
    {
        public new event RadSelectionChangedEventHandler SelectionChanged;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            this.SelectionChanged?.Invoke(this, new RadSelectionChangedEventArgs(e.RoutedEvent, e.RemovedItems, e.AddedItems) { Source = this });
        }
    }

    public class RadTabItem : TabItem
    {
    }

    public class RadCalendar : System.Windows.Controls.Calendar
    {
        public static new readonly DependencyProperty DisplayModeProperty =
            DependencyProperty.Register("DisplayMode", typeof(DisplayMode), typeof(RadCalendar), new FrameworkPropertyMetadata(DisplayMode.MonthView, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDisplayModeChanged));

        public new DisplayMode DisplayMode
        {
            get { return (DisplayMode)this.GetValue(DisplayModeProperty); }
            set { this.SetValue(DisplayModeProperty, value); }
        }

        protected override void OnDisplayModeChanged(CalendarModeChangedEventArgs e)
        {
            base.OnDisplayModeChanged(e);
            this.DisplayMode = e.NewMode == CalendarMode.Year ? DisplayMode.YearView : e.NewMode == CalendarMode.Decade ? DisplayMode.DecadeView : DisplayMode.MonthView;
        }

        /// <summary>
        /// CenturyView falls through to WPF's Decade view here, since the WPF Calendar has no
        /// century view, whereas Telerik's calendar shows centuries.
        /// </summary>
        private static void OnDisplayModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var mode = (DisplayMode)e.NewValue;
            ((System.Windows.Controls.Calendar)d).DisplayMode = mode == DisplayMode.YearView ? CalendarMode.Year : mode == DisplayMode.MonthView ? CalendarMode.Month : CalendarMode.Decade;
        }
    }
}

namespace Telerik.Windows.Controls.Calendar
{
    public enum DisplayMode
    {
        MonthView,
        YearView,
        DecadeView,
        CenturyView,
    }
}
