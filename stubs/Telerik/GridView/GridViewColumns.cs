// Stand-in for Telerik UI for WPF: the grid's columns (GridViewColumn, GridViewDataColumn), WPF
// DataGrid columns bound through DataMemberBinding, the column collection with lookup by UniqueName,
// and GridViewLength, a column width.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.GridView;

namespace Telerik.Windows.Controls
{
    public class GridViewColumn : DataGridBoundColumn
    {
        public static readonly DependencyProperty UniqueNameProperty =
            DependencyProperty.Register("UniqueName", typeof(string), typeof(GridViewColumn), new PropertyMetadata(null));

        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register("IsVisible", typeof(bool), typeof(GridViewColumn), new PropertyMetadata(true, OnIsVisibleChanged));

        public static readonly DependencyProperty CellTemplateProperty =
            DependencyProperty.Register("CellTemplate", typeof(DataTemplate), typeof(GridViewColumn), new PropertyMetadata(null));

        public static readonly DependencyProperty CellEditTemplateProperty =
            DependencyProperty.Register("CellEditTemplate", typeof(DataTemplate), typeof(GridViewColumn), new PropertyMetadata(null));

        private static readonly DataTemplate HeaderCellTemplate = CreateHeaderCellTemplate();

        public GridViewColumn()
        {
            this.HeaderTemplate = HeaderCellTemplate;
        }

        public string UniqueName
        {
            get { return (string)this.GetValue(UniqueNameProperty) ?? (this.Binding as Binding)?.Path?.Path; }
            set { this.SetValue(UniqueNameProperty, value); }
        }

        public bool IsVisible
        {
            get { return (bool)this.GetValue(IsVisibleProperty); }
            set { this.SetValue(IsVisibleProperty, value); }
        }

        public DataTemplate CellTemplate
        {
            get { return (DataTemplate)this.GetValue(CellTemplateProperty); }
            set { this.SetValue(CellTemplateProperty, value); }
        }

        public DataTemplate CellEditTemplate
        {
            get { return (DataTemplate)this.GetValue(CellEditTemplateProperty); }
            set { this.SetValue(CellEditTemplateProperty, value); }
        }

        /// <summary>The grid that holds the column.</summary>
        public GridViewDataControl Parent { get; internal set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            FrameworkElement content;
            if (this.CellTemplate != null)
            {
                content = new ContentPresenter { ContentTemplate = this.CellTemplate, Content = dataItem };
            }
            else
            {
                var text = new TextBlock { Margin = new Thickness(2, 0, 2, 0) };
                if (this.Binding != null)
                {
                    text.SetBinding(TextBlock.TextProperty, this.Binding);
                }
                content = text;
            }
            return this.CreateCell(content, false);
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            FrameworkElement editor;
            if (this.CellEditTemplate != null)
            {
                editor = this.CellEditTemplate.LoadContent() as FrameworkElement;
            }
            else
            {
                var box = new TextBox { BorderThickness = new Thickness(0) };
                if (this.Binding is Binding binding)
                {
                    box.SetBinding(TextBox.TextProperty, new Binding
                    {
                        Path = binding.Path,
                        Converter = binding.Converter,
                        ConverterParameter = binding.ConverterParameter,
                        StringFormat = binding.StringFormat,
                        ValidatesOnDataErrors = binding.ValidatesOnDataErrors,
                        ValidatesOnExceptions = true,
                        Mode = BindingMode.TwoWay,
                        UpdateSourceTrigger = UpdateSourceTrigger.Explicit,
                    });
                }
                editor = box;
            }
            return this.CreateCell(editor, true);
        }

        protected override object PrepareCellForEdit(FrameworkElement editingElement, RoutedEventArgs editingEventArgs)
        {
            var editor = (editingElement as GridViewCell)?.Content as FrameworkElement;
            editor?.Focus();
            if (editor is TextBox box)
            {
                box.SelectAll();
                return box.Text;
            }
            return null;
        }

        protected override bool CommitCellEdit(FrameworkElement editingElement)
        {
            var editor = (editingElement as GridViewCell)?.Content as FrameworkElement;
            var expression = editor is TextBox box ? box.GetBindingExpression(TextBox.TextProperty) : null;
            if (expression == null)
            {
                return base.CommitCellEdit(editingElement);
            }
            expression.UpdateSource();
            return !expression.HasError;
        }

        protected override void CancelCellEdit(FrameworkElement editingElement, object uneditedValue)
        {
            var editor = (editingElement as GridViewCell)?.Content as FrameworkElement;
            (editor as TextBox)?.GetBindingExpression(TextBox.TextProperty)?.UpdateTarget();
        }

        private GridViewCell CreateCell(FrameworkElement content, bool editing)
        {
            var cell = new GridViewCell(this, editing) { Content = content };
            if (this.Binding != null)
            {
                cell.SetBinding(GridViewCell.ValueProperty, this.Binding);
            }
            return cell;
        }

        private static DataTemplate CreateHeaderCellTemplate()
        {
            var cell = new FrameworkElementFactory(typeof(GridViewHeaderCell));
            cell.SetBinding(ContentControl.ContentProperty, new Binding());
            return new DataTemplate { VisualTree = cell };
        }

        private static void OnIsVisibleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((GridViewColumn)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    public class GridViewBoundColumnBase : GridViewColumn
    {
        /// <summary>The binding of the cells to the row item; a column without a header is headed by its path.</summary>
        public Binding DataMemberBinding
        {
            get
            {
                return this.Binding as Binding;
            }
            set
            {
                this.Binding = value;
                if (this.Header == null)
                {
                    this.Header = value?.Path?.Path;
                }
            }
        }
    }

    public class GridViewDataColumn : GridViewBoundColumnBase
    {
    }

    /// <summary>The grid's columns, as the WPF DataGrid keeps them, also found by UniqueName.</summary>
    public class GridViewColumnCollection : Collection<GridViewColumn>
    {
        internal GridViewColumnCollection(ObservableCollection<DataGridColumn> columns)
            : base(new ColumnList(columns))
        {
        }

        public GridViewColumn this[string uniqueName] =>
            this.FirstOrDefault(c => string.Equals(c.UniqueName, uniqueName, System.StringComparison.Ordinal));

        /// <summary>A typed view of the DataGrid's own column list.</summary>
        private class ColumnList : System.Collections.Generic.IList<GridViewColumn>
        {
            private readonly ObservableCollection<DataGridColumn> inner;

            public ColumnList(ObservableCollection<DataGridColumn> inner)
            {
                this.inner = inner;
            }

            public int Count => this.inner.Count;

            public bool IsReadOnly => false;

            public GridViewColumn this[int index]
            {
                get { return this.inner[index] as GridViewColumn; }
                set { this.inner[index] = value; }
            }

            public void Add(GridViewColumn item) => this.inner.Add(item);

            public void Clear() => this.inner.Clear();

            public bool Contains(GridViewColumn item) => this.inner.Contains(item);

            public void CopyTo(GridViewColumn[] array, int arrayIndex) => this.inner.OfType<GridViewColumn>().ToList().CopyTo(array, arrayIndex);

            public System.Collections.Generic.IEnumerator<GridViewColumn> GetEnumerator() => this.inner.OfType<GridViewColumn>().GetEnumerator();

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => this.GetEnumerator();

            public int IndexOf(GridViewColumn item) => this.inner.IndexOf(item);

            public void Insert(int index, GridViewColumn item) => this.inner.Insert(index, item);

            public bool Remove(GridViewColumn item) => this.inner.Remove(item);

            public void RemoveAt(int index) => this.inner.RemoveAt(index);
        }
    }

    public struct GridViewLength
    {
        public GridViewLength(double value)
        {
            this.Value = value;
        }

        public double Value { get; }

        public static implicit operator GridViewLength(double value) => new GridViewLength(value);

        public static implicit operator DataGridLength(GridViewLength length) => new DataGridLength(length.Value);
    }
}
