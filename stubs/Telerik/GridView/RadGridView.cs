// Stand-in for Telerik UI for WPF: RadGridView, a WPF DataGrid with the grid's own editing, row, group
// and data-loading events, its sort and group descriptors applied to the DataGrid's view, its columns
// found by UniqueName, grouping shown as expandable groups and hierarchy rows as row details. Its
// SelectionChanged is a bubbling routed event, so a child grid's change reaches the parent grid's handler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    /// <summary>The base of the grid: a WPF DataGrid.</summary>
    public class GridViewDataControl : DataGrid
    {
    }

    [System.Windows.Markup.ContentProperty("Columns")]
    public class RadGridView : GridViewDataControl
    {
        /// <summary>
        /// This stub only stores ShowGroupPanel and draws no group panel. Telerik's grid shows or
        /// hides its drag-to-group panel by this value.
        /// </summary>
        public static readonly DependencyProperty ShowGroupPanelProperty =
            DependencyProperty.Register("ShowGroupPanel", typeof(bool), typeof(RadGridView), new PropertyMetadata(true));

        public static readonly DependencyProperty HierarchyChildTemplateProperty =
            DependencyProperty.Register("HierarchyChildTemplate", typeof(DataTemplate), typeof(RadGridView), new PropertyMetadata(null, OnHierarchyChildTemplateChanged));

        public static new readonly RoutedEvent SelectionChangedEvent =
            EventManager.RegisterRoutedEvent("SelectionChanged", RoutingStrategy.Bubble, typeof(EventHandler<SelectionChangeEventArgs>), typeof(RadGridView));

        private readonly HashSet<object> expandedGroups = new HashSet<object>();
        private object uneditedValue;

        public RadGridView()
        {
            this.Columns = new GridViewColumnCollection(base.Columns);
            this.Items = new GridViewItemCollection(base.Items);
            this.SortDescriptors.CollectionChanged += (s, e) => this.ApplyView();
            this.GroupDescriptors.CollectionChanged += (s, e) => this.ApplyView();
            this.RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.Collapsed;
            // Rows are added and removed by the code that owns the items, not by the grid itself.
            this.CanUserAddRows = false;
            this.CanUserDeleteRows = false;
            this.GroupStyle.Add(CreateGroupStyle());
            this.AddHandler(Expander.ExpandedEvent, new RoutedEventHandler(this.OnGroupExpanderChanged));
            this.AddHandler(Expander.CollapsedEvent, new RoutedEventHandler(this.OnGroupExpanderChanged));
            base.Columns.CollectionChanged += this.OnColumnsChanged;
        }

        public new event EventHandler<GridViewBeginningEditRoutedEventArgs> BeginningEdit;

        public new event EventHandler<GridViewPreparingCellForEditEventArgs> PreparingCellForEdit;

        public new event EventHandler<SelectionChangeEventArgs> SelectionChanged
        {
            add { this.AddHandler(SelectionChangedEvent, value); }
            remove { this.RemoveHandler(SelectionChangedEvent, value); }
        }

        public event EventHandler<GridViewCellValidatingEventArgs> CellValidating;

        public event EventHandler<GridViewCellEditEndedEventArgs> CellEditEnded;

        public event EventHandler<GridViewRowEditEndedEventArgs> RowEditEnded;

        public event EventHandler<RowEventArgs> RowActivated;

        public event EventHandler<RowLoadedEventArgs> RowLoaded;

        public event EventHandler<ColumnWidthChangedEventArgs> ColumnWidthChanged;

        public event EventHandler<GroupRowEventArgs> GroupRowIsExpandedChanged;

        public event EventHandler<GridViewDataLoadingEventArgs> DataLoading;

        public event EventHandler<EventArgs> DataLoaded;

        public new GridViewColumnCollection Columns { get; }

        public new GridViewItemCollection Items { get; }

        public ObservableCollection<object> SortDescriptors { get; } = new ObservableCollection<object>();

        public ObservableCollection<object> GroupDescriptors { get; } = new ObservableCollection<object>();

        /// <summary>
        /// Nothing in this stub reads these definitions; child rows come only from
        /// HierarchyChildTemplate, shown as row details. Telerik builds its child grids from these
        /// table definitions.
        /// </summary>
        public Collection<GridViewTableDefinition> ChildTableDefinitions { get; } = new Collection<GridViewTableDefinition>();

        public bool ShowGroupPanel
        {
            get { return (bool)this.GetValue(ShowGroupPanelProperty); }
            set { this.SetValue(ShowGroupPanelProperty, value); }
        }

        public DataTemplate HierarchyChildTemplate
        {
            get { return (DataTemplate)this.GetValue(HierarchyChildTemplateProperty); }
            set { this.SetValue(HierarchyChildTemplateProperty, value); }
        }

        public GridViewCellInfo CurrentCellInfo
        {
            get { return new GridViewCellInfo(base.CurrentCell.Item, base.CurrentCell.Column as GridViewColumn); }
            set { base.CurrentCell = new DataGridCellInfo(value.Item, value.Column); }
        }

        /// <summary>The cell element of the current cell, or null when it is not shown.</summary>
        public new GridViewCell CurrentCell
        {
            get
            {
                var info = base.CurrentCell;
                var row = info.Item == null ? null : this.ItemContainerGenerator.ContainerFromItem(info.Item) as DataGridRow;
                return row == null ? null : info.Column?.GetCellContent(row) as GridViewCell;
            }
        }

        public GridViewRow GetRowForItem(object item)
        {
            return item == null ? null : this.ItemContainerGenerator.ContainerFromItem(item) as GridViewRow;
        }

        /// <summary>
        /// This stub ignores the row argument: it commits whatever row edit the DataGrid has open
        /// and returns that result. Telerik's grid commits the edit of the row that is passed.
        /// </summary>
        public bool CommitRowEdit(GridViewRow row)
        {
            return this.CommitEdit(DataGridEditingUnit.Row, true);
        }

        /// <summary>
        /// In this stub, Rebind only refreshes the WPF view of the items already bound. Telerik's
        /// grid rebinds to its data.
        /// </summary>
        public void Rebind()
        {
            base.Items.Refresh();
        }

        public void ExpandGroup(IGroup group)
        {
            var inner = (group as GridViewGroup)?.Inner;
            if (inner == null)
            {
                return;
            }
            this.expandedGroups.Add(inner);
            foreach (var expander in this.ChildrenOfType<Expander>().Where(x => x.DataContext == inner))
            {
                expander.IsExpanded = true;
            }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GridViewRow();
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            this.DataLoading?.Invoke(this, new GridViewDataLoadingEventArgs());
            base.OnItemsSourceChanged(oldValue, newValue);
            this.ApplyView();
            this.Dispatcher.BeginInvoke(new Action(() => this.DataLoaded?.Invoke(this, EventArgs.Empty)), DispatcherPriority.Loaded);
        }

        protected override void OnAutoGeneratingColumn(DataGridAutoGeneratingColumnEventArgs e)
        {
            base.OnAutoGeneratingColumn(e);
            if (!e.Cancel && !(e.Column is GridViewColumn))
            {
                e.Column = new GridViewDataColumn
                {
                    Header = e.Column.Header,
                    UniqueName = e.PropertyName,
                    IsReadOnly = e.Column.IsReadOnly,
                    DataMemberBinding = new Binding(e.PropertyName),
                };
            }
        }

        /// <summary>A click on a column header sorts through the sort descriptors: it replaces them, or
        /// adds to them while Shift is held, and turns an ascending sort of the column descending.</summary>
        protected override void OnSorting(DataGridSortingEventArgs e)
        {
            e.Handled = true;
            var column = e.Column as GridViewColumn;
            if (column == null)
            {
                base.OnSorting(e);
                return;
            }
            var existing = this.SortDescriptors.OfType<ColumnSortDescriptor>().FirstOrDefault(d => d.Column == column);
            var direction = existing != null && existing.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            if ((Keyboard.Modifiers & ModifierKeys.Shift) == 0)
            {
                this.SortDescriptors.Clear();
            }
            else if (existing != null)
            {
                this.SortDescriptors.Remove(existing);
            }
            this.SortDescriptors.Add(new ColumnSortDescriptor { Column = column, SortDirection = direction });
        }

        protected override void OnBeginningEdit(DataGridBeginningEditEventArgs e)
        {
            base.OnBeginningEdit(e);
            var cell = e.Column?.GetCellContent(e.Row) as GridViewCell;
            this.uneditedValue = cell?.Value;
            var args = new GridViewBeginningEditRoutedEventArgs(e.Row as GridViewRow, cell);
            this.BeginningEdit?.Invoke(this, args);
            e.Cancel = e.Cancel || args.Cancel == true;
        }

        protected override void OnPreparingCellForEdit(DataGridPreparingCellForEditEventArgs e)
        {
            base.OnPreparingCellForEdit(e);
            var editor = (e.EditingElement as GridViewCell)?.Content as FrameworkElement ?? e.EditingElement;
            this.PreparingCellForEdit?.Invoke(this, new GridViewPreparingCellForEditEventArgs(e.Row as GridViewRow, e.Column as GridViewColumn, editor));
        }

        protected override void OnCellEditEnding(DataGridCellEditEndingEventArgs e)
        {
            base.OnCellEditEnding(e);
            var cell = e.EditingElement as GridViewCell;
            var editor = cell?.Content as FrameworkElement ?? e.EditingElement;
            if (e.EditAction == DataGridEditAction.Commit && !e.Cancel)
            {
                // The edited value reaches the item before the handlers validate it, so they can
                // check the item as it would be saved.
                var expression = (editor as TextBox)?.GetBindingExpression(TextBox.TextProperty);
                expression?.UpdateSource();
                if (expression != null && expression.HasError)
                {
                    e.Cancel = true;
                    return;
                }
                var validating = new GridViewCellValidatingEventArgs(cell, editor, ReadEditorValue(editor), this.uneditedValue, e.Row as GridViewRow);
                this.CellValidating?.Invoke(this, validating);
                if (!validating.IsValid)
                {
                    e.Cancel = true;
                    editor.ToolTip = validating.ErrorMessage;
                    return;
                }
            }
            if (!e.Cancel)
            {
                var row = e.Row;
                var column = e.Column;
                var action = e.EditAction == DataGridEditAction.Commit ? GridViewEditAction.Commit : GridViewEditAction.Cancel;
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    var shown = column.GetCellContent(row) as GridViewCell;
                    this.CellEditEnded?.Invoke(this, new GridViewCellEditEndedEventArgs(shown ?? cell, editor, action, shown?.Value, this.uneditedValue));
                }), DispatcherPriority.Background);
            }
        }

        protected override void OnRowEditEnding(DataGridRowEditEndingEventArgs e)
        {
            base.OnRowEditEnding(e);
            if (!e.Cancel)
            {
                var row = e.Row as GridViewRow;
                var action = e.EditAction == DataGridEditAction.Commit ? GridViewEditAction.Commit : GridViewEditAction.Cancel;
                this.Dispatcher.BeginInvoke(new Action(() => this.RowEditEnded?.Invoke(this, new GridViewRowEditEndedEventArgs(row, action))), DispatcherPriority.Background);
            }
        }

        protected override void OnLoadingRow(DataGridRowEventArgs e)
        {
            base.OnLoadingRow(e);
            // This stub raises RowLoaded only for item rows built as GridViewRow. Telerik also
            // raises RowLoaded for its header, footer and new-item rows.
            if (e.Row is GridViewRow row)
            {
                this.RowLoaded?.Invoke(this, new RowLoadedEventArgs(row, row.Item));
            }
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            this.RaiseEvent(new SelectionChangeEventArgs(this, e.RemovedItems, e.AddedItems) { RoutedEvent = SelectionChangedEvent });
        }

        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            var row = (e.OriginalSource as DependencyObject)?.ParentOfType<GridViewRow>();
            if (row != null && !row.IsEditing)
            {
                this.RowActivated?.Invoke(this, new RowEventArgs(row));
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            var row = this.GetRowForItem(this.CurrentItem);
            if (e.Key == Key.Enter && row != null && !row.IsEditing)
            {
                this.RowActivated?.Invoke(this, new RowEventArgs(row));
            }
            base.OnKeyDown(e);
        }

        private static object ReadEditorValue(FrameworkElement editor)
        {
            switch (editor)
            {
                case RadMaskedNumericInput masked:
                    return masked.Value;
                case RadNumericUpDown numeric:
                    return numeric.Value;
                case TextBox box:
                    return box.Text;
                case RadAutoCompleteBox autoComplete:
                    return autoComplete.SelectedItem;
                case Selector selector:
                    return selector.SelectedValuePath == null || selector.SelectedValuePath.Length == 0 ? selector.SelectedItem : selector.SelectedValue;
                case RangeBase range:
                    return range.Value;
                case RadDateTimePicker picker:
                    return picker.SelectedValue;
                case DatePicker date:
                    return date.SelectedDate;
                default:
                    return null;
            }
        }

        private static string MemberOf(GridViewColumn column)
        {
            return column == null ? null : string.IsNullOrEmpty(column.SortMemberPath) ? (column.Binding as Binding)?.Path?.Path : column.SortMemberPath;
        }

        private static GroupStyle CreateGroupStyle()
        {
            var header = new FrameworkElementFactory(typeof(TextBlock));
            header.SetBinding(TextBlock.TextProperty, new Binding("Name"));
            var expander = new FrameworkElementFactory(typeof(Expander));
            expander.SetValue(Expander.HeaderTemplateProperty, new DataTemplate { VisualTree = header });
            expander.SetBinding(HeaderedContentControl.HeaderProperty, new Binding());
            expander.AppendChild(new FrameworkElementFactory(typeof(ItemsPresenter)));
            expander.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(OnGroupExpanderLoaded));
            var containerStyle = new Style(typeof(GroupItem));
            containerStyle.Setters.Add(new Setter(Control.TemplateProperty, new ControlTemplate(typeof(GroupItem)) { VisualTree = expander }));
            return new GroupStyle { ContainerStyle = containerStyle };
        }

        private static void OnHierarchyChildTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((RadGridView)d).RowDetailsTemplate = (DataTemplate)e.NewValue;
        }

        /// <summary>A group shown anew keeps the expanded state its group had.</summary>
        private static void OnGroupExpanderLoaded(object sender, RoutedEventArgs e)
        {
            var expander = (Expander)sender;
            var grid = expander.ParentOfType<RadGridView>();
            if (grid != null && expander.DataContext != null && grid.expandedGroups.Contains(expander.DataContext))
            {
                expander.IsExpanded = true;
            }
        }

        private void OnGroupExpanderChanged(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is Expander expander && expander.DataContext is CollectionViewGroup inner)
            {
                if (expander.IsExpanded)
                {
                    this.expandedGroups.Add(inner);
                }
                else
                {
                    this.expandedGroups.Remove(inner);
                }
                this.GroupRowIsExpandedChanged?.Invoke(this, new GroupRowEventArgs(new GridViewGroupRow(new GridViewGroup(inner), expander.IsExpanded)));
                e.Handled = true;
            }
        }

        private void OnColumnsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            foreach (var column in e.NewItems?.OfType<GridViewColumn>() ?? Enumerable.Empty<GridViewColumn>())
            {
                column.Parent = this;
                DependencyPropertyDescriptor.FromProperty(DataGridColumn.ActualWidthProperty, typeof(DataGridColumn))
                    .AddValueChanged(column, (s, a) => this.ColumnWidthChanged?.Invoke(this, new ColumnWidthChangedEventArgs(column, column.ActualWidth)));
            }
        }

        /// <summary>Groups and sorts the DataGrid's view as the group and sort descriptors say; a
        /// group's sort direction orders its groups ahead of the column sorts.</summary>
        private void ApplyView()
        {
            var groups = base.Items.GroupDescriptions;
            var sorts = base.Items.SortDescriptions;
            groups.Clear();
            sorts.Clear();
            foreach (var column in base.Columns)
            {
                column.SortDirection = null;
            }
            foreach (var descriptor in this.GroupDescriptors.OfType<ColumnGroupDescriptor>())
            {
                var member = MemberOf(descriptor.Column);
                if (!string.IsNullOrEmpty(member))
                {
                    groups.Add(new PropertyGroupDescription(member));
                    if (descriptor.SortDirection.HasValue)
                    {
                        sorts.Add(new SortDescription(member, descriptor.SortDirection.Value));
                    }
                }
            }
            foreach (var descriptor in this.SortDescriptors.OfType<ColumnSortDescriptor>())
            {
                var member = MemberOf(descriptor.Column);
                if (!string.IsNullOrEmpty(member))
                {
                    sorts.Add(new SortDescription(member, descriptor.SortDirection));
                    descriptor.Column.SortDirection = descriptor.SortDirection;
                }
            }
        }
    }

    public struct GridViewCellInfo
    {
        public GridViewCellInfo(object item, GridViewColumn column)
        {
            this.Item = item;
            this.Column = column;
        }

        public object Item { get; }

        public GridViewColumn Column { get; }
    }

    public class GridViewTableDefinition
    {
    }
}
