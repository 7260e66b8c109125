// Stand-in for Telerik UI for WPF: RadAutoCompleteBox, an editable WPF ComboBox whose typed SearchText
// filters its items through its FilteringBehavior (items whose TextSearchPath value contains or starts
// with the text), again when a new list is handed in; SearchTextChanged follows the text. In multiple
// selection mode a chosen item goes into SelectedItems and the box empties; the drop-down shows chosen
// items in bold, and picking one of them again takes it out of SelectedItems. The chosen item stays chosen,
// with no selection change, when the searched list is replaced, emptied or filtered without it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public enum TextSearchMode
    {
        Contains,
        StartsWith,
    }

    public enum AutoCompleteSelectionMode
    {
        Single,
        Multiple,
    }

    public class FilteringBehavior
    {
        public virtual IEnumerable<object> FindMatchingItems(string searchText, IList items, IEnumerable<object> escapedItems, string textSearchPath, TextSearchMode textSearchMode)
        {
            var escaped = new HashSet<object>(escapedItems ?? Enumerable.Empty<object>());
            return items.OfType<object>().Where(item => !escaped.Contains(item) && Matches(TextOf(item, textSearchPath), searchText ?? string.Empty, textSearchMode)).ToList();
        }

        private static bool Matches(string text, string searchText, TextSearchMode mode)
        {
            return mode == TextSearchMode.StartsWith
                ? text.StartsWith(searchText, StringComparison.CurrentCultureIgnoreCase)
                : text.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        private static string TextOf(object item, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return item?.ToString() ?? string.Empty;
            }
            object value = item;
            foreach (var part in path.Split('.'))
            {
                value = value?.GetType().GetProperty(part)?.GetValue(value);
            }
            return value?.ToString() ?? string.Empty;
        }
    }

    public class RadAutoCompleteBox : ComboBox
    {
        public static readonly DependencyProperty SearchTextProperty =
            DependencyProperty.Register("SearchText", typeof(string), typeof(RadAutoCompleteBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSearchTextChanged));

        public static readonly DependencyProperty TextSearchPathProperty =
            DependencyProperty.Register("TextSearchPath", typeof(string), typeof(RadAutoCompleteBox), new PropertyMetadata(null));

        public static readonly DependencyProperty TextSearchModeProperty =
            DependencyProperty.Register("TextSearchMode", typeof(TextSearchMode), typeof(RadAutoCompleteBox), new PropertyMetadata(TextSearchMode.StartsWith));

        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(AutoCompleteSelectionMode), typeof(RadAutoCompleteBox), new PropertyMetadata(AutoCompleteSelectionMode.Multiple));

        public static readonly DependencyProperty FilteringBehaviorProperty =
            DependencyProperty.Register("FilteringBehavior", typeof(FilteringBehavior), typeof(RadAutoCompleteBox), new PropertyMetadata(new FilteringBehavior()));

        public static readonly DependencyProperty SelectedItemsProperty =
            DependencyProperty.Register("SelectedItems", typeof(IList), typeof(RadAutoCompleteBox), new PropertyMetadata(null));

        private HashSet<object> matches;

        private bool clearing;

        public event EventHandler SearchTextChanged;

        public RadAutoCompleteBox()
        {
            this.IsEditable = true;
            this.IsTextSearchEnabled = false;
            this.StaysOpenOnEdit = true;
            this.AddHandler(System.Windows.Controls.Primitives.TextBoxBase.TextChangedEvent, new TextChangedEventHandler(this.OnEditorTextChanged));
        }

        public string SearchText
        {
            get { return (string)this.GetValue(SearchTextProperty); }
            set { this.SetValue(SearchTextProperty, value); }
        }

        public string TextSearchPath
        {
            get { return (string)this.GetValue(TextSearchPathProperty); }
            set { this.SetValue(TextSearchPathProperty, value); }
        }

        public TextSearchMode TextSearchMode
        {
            get { return (TextSearchMode)this.GetValue(TextSearchModeProperty); }
            set { this.SetValue(TextSearchModeProperty, value); }
        }

        public AutoCompleteSelectionMode SelectionMode
        {
            get { return (AutoCompleteSelectionMode)this.GetValue(SelectionModeProperty); }
            set { this.SetValue(SelectionModeProperty, value); }
        }

        public FilteringBehavior FilteringBehavior
        {
            get { return (FilteringBehavior)this.GetValue(FilteringBehaviorProperty); }
            set { this.SetValue(FilteringBehaviorProperty, value); }
        }

        /// <summary>In multiple selection mode each chosen item is added to this list, or taken out when chosen again.</summary>
        public IList SelectedItems
        {
            get { return (IList)this.GetValue(SelectedItemsProperty); }
            set { this.SetValue(SelectedItemsProperty, value); }
        }

        /// <summary>The chosen item is in (or out of) SelectedItems before SelectionChanged handlers run.</summary>
        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            if (this.SelectionMode == AutoCompleteSelectionMode.Multiple && this.SelectedItem != null && this.SelectedItems != null)
            {
                if (this.SelectedItems.Contains(this.SelectedItem))
                {
                    this.SelectedItems.Remove(this.SelectedItem);
                }
                else
                {
                    this.SelectedItems.Add(this.SelectedItem);
                }
                this.Dispatcher.BeginInvoke(new Action(this.ClearChoice));
            }
            base.OnSelectionChanged(e);
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            if (element is Control container && this.SelectionMode == AutoCompleteSelectionMode.Multiple)
            {
                container.FontWeight = this.SelectedItems != null && this.SelectedItems.Contains(item) ? FontWeights.Bold : FontWeights.Normal;
            }
        }

        /// <summary>Searches the items for the text and opens the drop-down with the matches.</summary>
        public void Populate(string searchText)
        {
            var source = this.ItemsSource != null ? this.ItemsSource.OfType<object>().ToList() : this.Items.OfType<object>().ToList();
            var escaped = this.SelectedItem != null && this.SelectionMode == AutoCompleteSelectionMode.Multiple ? new[] { this.SelectedItem } : new object[0];
            this.matches = new HashSet<object>((this.FilteringBehavior ?? new FilteringBehavior()).FindMatchingItems(searchText, source, escaped, this.TextSearchPath ?? this.DisplayMemberPath, this.TextSearchMode));
            if (this.Items.CanFilter)
            {
                this.Items.Filter = item => this.matches.Contains(item);
            }
            this.IsDropDownOpen = this.IsKeyboardFocusWithin && this.matches.Count > 0;
        }

        /// <summary>
        /// The chosen item does not depend on the searched list: a reset that leaves it out keeps it chosen and
        /// raises no selection change; choosing another item replaces it.
        /// </summary>
        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset && this.SelectedItem != null && !this.Items.Contains(this.SelectedItem))
            {
                return;
            }
            base.OnItemsChanged(e);
        }

        /// <summary>A list handed in after a search is searched again for the same text.</summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            if (this.matches != null)
            {
                this.Populate(this.SearchText);
            }
        }

        private static void OnSearchTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (RadAutoCompleteBox)d;
            if (box.Text != (string)e.NewValue && box.SelectedItem == null)
            {
                box.Text = (string)e.NewValue;
            }
            box.SearchTextChanged?.Invoke(box, EventArgs.Empty);
        }

        /// <summary>Empties the box after a choice, so the same item can be chosen again to take it out.</summary>
        private void ClearChoice()
        {
            this.clearing = true;
            this.SelectedItem = null;
            this.Text = string.Empty;
            this.SearchText = string.Empty;
            this.Items.Refresh();
            this.clearing = false;
        }

        private void OnEditorTextChanged(object sender, TextChangedEventArgs e)
        {
            if (this.clearing || this.SelectedItem != null && this.Text == this.GetItemText(this.SelectedItem))
            {
                return;
            }
            this.SearchText = this.Text;
            this.Populate(this.Text);
        }

        private string GetItemText(object item)
        {
            var path = this.TextSearchPath ?? this.DisplayMemberPath;
            return string.IsNullOrEmpty(path) ? item?.ToString() : item?.GetType().GetProperty(path)?.GetValue(item)?.ToString();
        }
    }
}
