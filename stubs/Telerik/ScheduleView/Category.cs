// Stands in for Telerik's ScheduleView categories: the named, coloured category an appointment belongs to.
// Two categories with the same name are equal, so an imported appointment's category is found in a list.
namespace Telerik.Windows.Controls.ScheduleView
{
    public interface ICategory
    {
        string CategoryName { get; }
    }
}

namespace Telerik.Windows.Controls
{
    using System;
    using System.ComponentModel;
    using Telerik.Windows.Controls.ScheduleView;

    public class Category : ICategory, INotifyPropertyChanged
    {
        private string categoryName;
        private string displayName;
        private object categoryBrush;
        private bool isChecked;

        public event PropertyChangedEventHandler PropertyChanged;

        public string CategoryName
        {
            get { return this.categoryName; }
            set { this.Set(ref this.categoryName, value, nameof(this.CategoryName)); }
        }

        public string DisplayName
        {
            get { return this.displayName; }
            set { this.Set(ref this.displayName, value, nameof(this.DisplayName)); }
        }

        /// <summary>
        /// The category's Brush. Typed object, so that code which only hands brushes on also runs
        /// where WPF is absent (the tests run under Mono).
        /// </summary>
        public object CategoryBrush
        {
            get { return this.categoryBrush; }
            set { this.Set(ref this.categoryBrush, value, nameof(this.CategoryBrush)); }
        }

        public bool IsChecked
        {
            get { return this.isChecked; }
            set { this.Set(ref this.isChecked, value, nameof(this.IsChecked)); }
        }

        public override bool Equals(object obj)
        {
            var other = obj as ICategory;
            return other != null && string.Equals(this.CategoryName, other.CategoryName, StringComparison.Ordinal);
        }

        public override int GetHashCode()
        {
            return this.CategoryName == null ? 0 : this.CategoryName.GetHashCode();
        }

        public override string ToString()
        {
            return this.DisplayName ?? this.CategoryName;
        }

        private void Set<T>(ref T field, T value, string propertyName)
        {
            if (Equals(field, value))
            {
                return;
            }

            field = value;
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
