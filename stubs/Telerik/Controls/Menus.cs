// Stand-in for Telerik UI for WPF: RadMenu, RadMenuItem and RadContextMenu, the WPF menus; an item's
// Click carries RadRoutedEventArgs, and the context menu raises ItemClick for a clicked item and tells
// which element it was opened on.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    public class RadMenu : Menu
    {
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(RadMenu), new PropertyMetadata(Orientation.Horizontal, OnOrientationChanged));

        public Orientation Orientation
        {
            get { return (Orientation)this.GetValue(OrientationProperty); }
            set { this.SetValue(OrientationProperty, value); }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadMenuItem();
        }

        private static void OnOrientationChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(StackPanel.OrientationProperty, e.NewValue);
            ((RadMenu)d).ItemsPanel = new ItemsPanelTemplate(panel);
        }
    }

    public class RadMenuItem : MenuItem
    {
        public static new readonly RoutedEvent ClickEvent =
            EventManager.RegisterRoutedEvent("Click", RoutingStrategy.Bubble, typeof(RadRoutedEventHandler), typeof(RadMenuItem));

        public new event RadRoutedEventHandler Click
        {
            add { this.AddHandler(ClickEvent, value); }
            remove { this.RemoveHandler(ClickEvent, value); }
        }

        protected override void OnClick()
        {
            base.OnClick();
            this.RaiseEvent(new RadRoutedEventArgs(ClickEvent, this));
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadMenuItem();
        }
    }

    public class RadContextMenu : ContextMenu
    {
        public static readonly RoutedEvent ItemClickEvent =
            EventManager.RegisterRoutedEvent("ItemClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(RadContextMenu));

        /// <summary>The menu an element opens on a right click.</summary>
        public static new readonly DependencyProperty ContextMenuProperty =
            DependencyProperty.RegisterAttached("ContextMenu", typeof(RadContextMenu), typeof(RadContextMenu), new PropertyMetadata(null, OnContextMenuChanged));

        private DependencyObject clickedElement;

        public RadContextMenu()
        {
            this.AddHandler(MenuItem.ClickEvent, new RoutedEventHandler(this.OnItemClick));
        }

        /// <summary>
        /// Handlers get plain RoutedEventArgs with the clicked MenuItem as source in this stub,
        /// whereas Telerik passes RadRoutedEventArgs to ItemClick handlers.
        /// </summary>
        public event RoutedEventHandler ItemClick
        {
            add { this.AddHandler(ItemClickEvent, value); }
            remove { this.RemoveHandler(ItemClickEvent, value); }
        }

        public static RadContextMenu GetContextMenu(DependencyObject element)
        {
            return (RadContextMenu)element.GetValue(ContextMenuProperty);
        }

        public static void SetContextMenu(DependencyObject element, RadContextMenu menu)
        {
            element.SetValue(ContextMenuProperty, menu);
        }

        private static void OnContextMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is FrameworkElement framework)
            {
                // The menu is handed to WPF's own ContextMenu property, so it replaces any menu
                // already set there and an element that is not a FrameworkElement gets none;
                // Telerik opens its attached menu itself rather than through that property.
                framework.ContextMenu = e.NewValue as ContextMenu;
            }
        }

        /// <summary>The element of type T under the mouse when the menu opened, or its nearest parent of that type.</summary>
        public T GetClickedElement<T>() where T : FrameworkElement
        {
            return this.clickedElement as T ?? this.clickedElement?.ParentOfType<T>();
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadMenuItem();
        }

        protected override void OnOpened(RoutedEventArgs e)
        {
            this.clickedElement = this.PlacementTarget is UIElement target
                ? target.InputHitTest(Mouse.GetPosition(target)) as DependencyObject
                : null;
            base.OnOpened(e);
        }

        private void OnItemClick(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is MenuItem item)
            {
                this.RaiseEvent(new RoutedEventArgs(ItemClickEvent, item));
            }
        }
    }
}
