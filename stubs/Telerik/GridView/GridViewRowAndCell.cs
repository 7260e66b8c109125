// Stand-in for Telerik UI for WPF: GridViewRow, the grid's WPF DataGridRow (RadRowItem), and GridViewCell, the element
// each grid column shows in its cells (its value, its column, the row that holds it, whether it is being edited, and
// the focus of the DataGridCell around it).
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Here RadRowItem derives from WPF's DataGridRow so that the stub grid can use it as its row
    /// container. Telerik's RadRowItem is not a DataGridRow.
    /// </summary>
    public class RadRowItem : DataGridRow
    {
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewRow : RadRowItem
    {
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(GridViewRow), new PropertyMetadata(false, OnIsExpandedChanged));

        public bool IsExpanded
        {
            get { return (bool)this.GetValue(IsExpandedProperty); }
            set { this.SetValue(IsExpandedProperty, value); }
        }

        private static void OnIsExpandedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var row = (GridViewRow)d;
            row.DetailsVisibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    public class GridViewCell : ContentControl
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(GridViewCell), new PropertyMetadata(null));

        private DataGridCell focusCell;

        internal GridViewCell(GridViewColumn column, bool isInEditMode)
        {
            this.Column = column;
            this.IsInEditMode = isInEditMode;
            this.Focusable = false;
            this.VerticalContentAlignment = VerticalAlignment.Center;
            this.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            this.Loaded += this.OnLoaded;
            this.Unloaded += this.OnUnloaded;
        }

        public object Value
        {
            get { return this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        public GridViewColumn Column { get; }

        /// <summary>
        /// This stub fixes IsInEditMode when the cell is created. In Telerik, the same cell
        /// switches IsInEditMode as editing begins and ends.
        /// </summary>
        public bool IsInEditMode { get; }

        public RadRowItem ParentRow
        {
            get { return this.ParentOfType<RadRowItem>(); }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            this.OnUnloaded(sender, e);
            this.focusCell = this.ParentOfType<DataGridCell>();
            if (this.focusCell != null)
            {
                this.focusCell.GotFocus += this.OnCellGotFocus;
            }
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (this.focusCell != null)
            {
                this.focusCell.GotFocus -= this.OnCellGotFocus;
                this.focusCell = null;
            }
        }

        /// <summary>The grid focuses the DataGridCell around this element; the cell's focus is this cell's.</summary>
        private void OnCellGotFocus(object sender, RoutedEventArgs e)
        {
            if (ReferenceEquals(e.OriginalSource, sender))
            {
                this.RaiseEvent(new RoutedEventArgs(GotFocusEvent, this));
            }
        }
    }

    public class GridViewHeaderCell : ContentControl
    {
    }
}
