// Stand-in for Telerik UI for WPF: the event arguments of the grid's editing, row, selection, column and
// data-loading events.
using System;
using System.Collections;
using System.Windows;
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls
{
    public enum GridViewEditAction
    {
        Commit,
        Cancel,
    }

    public class GridViewBeginningEditRoutedEventArgs : RadRoutedEventArgs
    {
        public GridViewBeginningEditRoutedEventArgs(GridViewRow row, GridViewCell cell)
        {
            this.Row = row;
            this.Cell = cell;
        }

        public bool? Cancel { get; set; }

        public GridViewRow Row { get; }

        public GridViewCell Cell { get; }
    }

    public class GridViewPreparingCellForEditEventArgs : EventArgs
    {
        public GridViewPreparingCellForEditEventArgs(GridViewRow row, GridViewColumn column, FrameworkElement editingElement)
        {
            this.Row = row;
            this.Column = column;
            this.EditingElement = editingElement;
        }

        public GridViewRow Row { get; }

        public GridViewColumn Column { get; }

        public FrameworkElement EditingElement { get; }
    }

    public class GridViewCellValidatingEventArgs : EventArgs
    {
        public GridViewCellValidatingEventArgs(GridViewCell cell, FrameworkElement editingElement, object newValue, object oldValue, GridViewRow row)
        {
            this.Cell = cell;
            this.EditingElement = editingElement;
            this.NewValue = newValue;
            this.OldValue = oldValue;
            this.Row = row;
        }

        public GridViewCell Cell { get; }

        public FrameworkElement EditingElement { get; }

        public GridViewRow Row { get; }

        public object NewValue { get; }

        public object OldValue { get; }

        public bool IsValid { get; set; } = true;

        public string ErrorMessage { get; set; }
    }

    public class GridViewCellEditEndedEventArgs : EventArgs
    {
        public GridViewCellEditEndedEventArgs(GridViewCell cell, FrameworkElement editingElement, GridViewEditAction editAction, object newData, object oldData)
        {
            this.Cell = cell;
            this.EditingElement = editingElement;
            this.EditAction = editAction;
            this.NewData = newData;
            this.OldData = oldData;
        }

        public GridViewCell Cell { get; }

        public FrameworkElement EditingElement { get; }

        public GridViewEditAction EditAction { get; }

        public object NewData { get; }

        public object OldData { get; }
    }

    /// <summary>
    /// This stub's row-edit-ended arguments carry only the row, the edit action and NewData, which
    /// is the row's item. Telerik's arguments also carry OldValues and EditOperationType, and this
    /// stub has neither.
    /// </summary>
    public class GridViewRowEditEndedEventArgs : EventArgs
    {
        public GridViewRowEditEndedEventArgs(GridViewRow row, GridViewEditAction editAction)
        {
            this.Row = row;
            this.EditAction = editAction;
            this.NewData = row?.Item;
        }

        public GridViewRow Row { get; }

        public GridViewEditAction EditAction { get; }

        public object NewData { get; }
    }

    public class SelectionChangeEventArgs : RadRoutedEventArgs
    {
        public SelectionChangeEventArgs(object source, IList removedItems, IList addedItems)
            : base(null, source)
        {
            this.RemovedItems = removedItems;
            this.AddedItems = addedItems;
        }

        public IList RemovedItems { get; }

        public IList AddedItems { get; }
    }

    public class GridViewDataLoadingEventArgs : EventArgs
    {
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public class RowEventArgs : EventArgs
    {
        public RowEventArgs(GridViewRow row)
        {
            this.Row = row;
        }

        public GridViewRow Row { get; }
    }

    public class RowLoadedEventArgs : EventArgs
    {
        public RowLoadedEventArgs(GridViewRow row, object dataElement)
        {
            this.Row = row;
            this.DataElement = dataElement;
        }

        public GridViewRow Row { get; }

        public object DataElement { get; }
    }

    public class ColumnWidthChangedEventArgs : EventArgs
    {
        public ColumnWidthChangedEventArgs(GridViewColumn column, GridViewLength newWidth)
        {
            this.Column = column;
            this.NewWidth = newWidth;
        }

        public GridViewColumn Column { get; }

        public GridViewLength NewWidth { get; }
    }

    public class GroupRowEventArgs : EventArgs
    {
        public GroupRowEventArgs(GridViewGroupRow row)
        {
            this.Row = row;
        }

        public GridViewGroupRow Row { get; }
    }
}
