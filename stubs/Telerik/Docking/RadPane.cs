// Stand-in for Telerik UI for WPF: RadPane and RadDocumentPane, WPF TabItems in a pane group. The
// header carries a close button while CanUserClose is set; IsHidden collapses the tab.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telerik.Windows.Controls
{
    public class RadPane : TabItem
    {
        public static readonly DependencyProperty IsHiddenProperty =
            DependencyProperty.Register("IsHidden", typeof(bool), typeof(RadPane), new PropertyMetadata(false, OnIsHiddenChanged));

        public static readonly DependencyProperty CanUserCloseProperty =
            DependencyProperty.Register("CanUserClose", typeof(bool), typeof(RadPane), new PropertyMetadata(true));

        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.Register("IsActive", typeof(bool), typeof(RadPane), new PropertyMetadata(false, OnIsActiveChanged));

        private static readonly DataTemplate ClosableHeader = CreateClosableHeader();

        public RadPane()
        {
            this.HeaderTemplate = ClosableHeader;
        }

        public bool IsHidden
        {
            get { return (bool)this.GetValue(IsHiddenProperty); }
            set { this.SetValue(IsHiddenProperty, value); }
        }

        public bool CanUserClose
        {
            get { return (bool)this.GetValue(CanUserCloseProperty); }
            set { this.SetValue(CanUserCloseProperty, value); }
        }

        public bool IsActive
        {
            get { return (bool)this.GetValue(IsActiveProperty); }
            set { this.SetValue(IsActiveProperty, value); }
        }

        /// <summary>Takes the pane out of the pane group (or other parent) that holds it.</summary>
        public void RemoveFromParent()
        {
            if (ItemsControl.ItemsControlFromItemContainer(this) is ItemsControl owner && owner.ItemsSource == null)
            {
                owner.Items.Remove(this);
            }
            else if (this.Parent is ItemsControl parent && parent.ItemsSource == null)
            {
                parent.Items.Remove(this);
            }
            else if (this.Parent is ContentControl content)
            {
                content.Content = null;
            }
        }

        private static void OnIsHiddenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pane = (RadPane)d;
            pane.Visibility = (bool)e.NewValue ? Visibility.Collapsed : Visibility.Visible;
            if ((bool)e.NewValue && pane.IsSelected)
            {
                pane.IsSelected = false;
            }
        }

        private static void OnIsActiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var pane = (RadPane)d;
            if ((bool)e.NewValue)
            {
                pane.IsSelected = true;
                pane.GetVisualParent<RadDocking>()?.SetActivePane(pane);
            }
        }

        private static DataTemplate CreateClosableHeader()
        {
            var text = new FrameworkElementFactory(typeof(ContentPresenter));
            text.SetBinding(ContentPresenter.ContentProperty, new Binding());
            text.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            var close = new FrameworkElementFactory(typeof(Button));
            close.SetValue(ContentControl.ContentProperty, "\u00D7");
            close.SetValue(FrameworkElement.MarginProperty, new Thickness(6, 0, 0, 0));
            close.SetValue(Control.PaddingProperty, new Thickness(3, 0, 3, 0));
            close.SetValue(System.Windows.Input.KeyboardNavigation.IsTabStopProperty, false);
            close.SetValue(Button.CommandProperty, RadDocking.ClosePaneCommand);
            close.SetBinding(Button.CommandParameterProperty, new Binding { RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(RadPane), 1) });
            close.SetBinding(UIElement.VisibilityProperty, new Binding("CanUserClose")
            {
                RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor, typeof(RadPane), 1),
                Converter = new BooleanToVisibilityConverter(),
            });
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            panel.AppendChild(text);
            panel.AppendChild(close);
            return new DataTemplate { VisualTree = panel };
        }
    }

    public class RadDocumentPane : RadPane
    {
    }
}
