using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace WellaVo.Infrastructure
{
    /// <summary>
    /// The quick view of the selected map asset: its chosen services with their values. In edit
    /// mode a service can be taken off the quick view; CanSelectServiceEventHandler then tells the
    /// map that a service is free to be chosen again.
    /// </summary>
    public partial class QuickViewControl : UserControl
    {
        public static event EventHandler CanSelectServiceEventHandler;

        public QuickViewControl()
        {
            this.InitializeComponent();
        }

        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            var item = (sender as FrameworkElement)?.DataContext as QuickViewItem;
            var quickViewItems = this.QuickViewItems.ItemsSource as IList;
            if (item == null || quickViewItems == null)
            {
                return;
            }

            item.IsSelectedInQuickView = false;
            quickViewItems.Remove(item);
            CanSelectServiceEventHandler?.Invoke(this, EventArgs.Empty);
        }
    }
}
