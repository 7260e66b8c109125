// Stand-in for Telerik UI for WPF: ViewModelBase, a base raising PropertyChanged by name or by a
// property expression, and DropPosition, where a dragged item lands next to the one under it.
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Telerik.Windows.Controls
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            var member = (propertyExpression.Body as MemberExpression) ?? ((propertyExpression.Body as UnaryExpression)?.Operand as MemberExpression);
            this.RaisePropertyChanged(member?.Member.Name);
        }
    }

    public enum DropPosition
    {
        Before,
        Inside,
        After,
    }
}
