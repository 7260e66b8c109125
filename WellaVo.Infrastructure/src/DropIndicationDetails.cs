/*
 * Holds the observable state of a drag-and-drop in progress: the dragged item, the item under it,
 * the drop position and the target index. Each setter ignores unchanged values.
 * CurrentDraggedItem, CurrentDraggedOverItem and CurrentDropPosition raise their notification
 * twice, once by name and once through the expression overload. DropIndex raises it only once.
 */
namespace WellaVo.Infrastructure
{
    using Telerik.Windows.Controls;
    using System;
    using System.Linq.Expressions;

    public class DropIndicationDetails : ViewModelBase
    {
        private object currentDraggedItem;
        private DropPosition currentDropPosition;
        private object currentDraggedOverItem;
        private int dropIndex;

        public object CurrentDraggedOverItem
        {
            get
            {
                return this.currentDraggedOverItem;
            }
            set
            {
                // == on object compares references, so a distinct but equal object, such as a
                // second boxed copy of the same number, still counts as a change.
                if (this.currentDraggedOverItem == value)
                    return;
                this.currentDraggedOverItem = value;
                this.RaisePropertyChanged("CurrentDraggedOverItem");
                this.OnPropertyChanged<object>((System.Linq.Expressions.Expression<Func<object>>)(() => this.CurrentDraggedOverItem));
            }
        }

        /// <summary>
        /// Target position of the drop. Equal integers are ignored, so setting the same index again
        /// raises nothing.
        /// </summary>
        public int DropIndex
        {
            get
            {
                return this.dropIndex;
            }
            set
            {
                if (this.dropIndex == value)
                    return;
                this.dropIndex = value;
                this.RaisePropertyChanged("DropIndex");
            }
        }

        public DropPosition CurrentDropPosition
        {
            get
            {
                return this.currentDropPosition;
            }
            set
            {
                if (this.currentDropPosition == value)
                    return;
                this.currentDropPosition = value;
                this.RaisePropertyChanged("CurrentDropPosition");
                this.OnPropertyChanged<DropPosition>((System.Linq.Expressions.Expression<Func<DropPosition>>)(() => this.CurrentDropPosition));
            }
        }

        public object CurrentDraggedItem
        {
            get
            {
                return this.currentDraggedItem;
            }
            set
            {
                // This is also a reference comparison, so assigning the same instance again is
                // skipped.
                if (this.currentDraggedItem == value)
                    return;
                this.currentDraggedItem = value;
                this.RaisePropertyChanged("CurrentDraggedItem");
                this.OnPropertyChanged<object>((System.Linq.Expressions.Expression<Func<object>>)(() => this.CurrentDraggedItem));
            }
        }
    }
}
