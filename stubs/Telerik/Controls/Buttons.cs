// Stand-in for Telerik UI for WPF: RadButton, RadRadioButton and RadSplitButton,
// plain WPF buttons; the split button opens its DropDownContent in a popup from its right-hand arrow part
// (a context menu given as DropDownContent opens as itself, in its own popup, below the button).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    public class RadButton : Button
    {
    }

    public class RadRadioButton : RadioButton
    {
    }

    /// <summary>
    /// Derives from a plain WPF Button here, with the arrow drawn by an adorner and the click split
    /// by mouse position, and the drop-down always opens below the button; unlike Telerik's split
    /// button it raises no DropDownOpened or DropDownClosed events.
    /// </summary>
    public class RadSplitButton : Button
    {
        public static readonly DependencyProperty DropDownContentProperty =
            DependencyProperty.Register("DropDownContent", typeof(object), typeof(RadSplitButton), new PropertyMetadata(null, OnDropDownContentChanged));

        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(RadSplitButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsOpenChanged));

        private const double ArrowWidth = 16;
        private readonly Popup popup = new Popup { StaysOpen = false, Placement = PlacementMode.Bottom };
        private ArrowAdorner arrow;

        public RadSplitButton()
        {
            this.popup.PlacementTarget = this;
            this.popup.SetBinding(DataContextProperty, new System.Windows.Data.Binding("DataContext") { Source = this });
            this.popup.Closed += (s, e) => this.IsOpen = false;
            // This padding is a local value, so a Padding set on the button in markup replaces it
            // and the content can run under the arrow, which Telerik's template keeps in a part of
            // its own.
            this.Padding = new Thickness(4, 1, ArrowWidth + 4, 1);
            this.Loaded += (s, e) =>
            {
                if (this.arrow == null)
                {
                    this.arrow = new ArrowAdorner(this);
                    AdornerLayer.GetAdornerLayer(this)?.Add(this.arrow);
                }
            };
            this.Unloaded += (s, e) =>
            {
                (this.arrow?.Parent as AdornerLayer)?.Remove(this.arrow);
                this.arrow = null;
            };
        }

        public object DropDownContent
        {
            get { return this.GetValue(DropDownContentProperty); }
            set { this.SetValue(DropDownContentProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)this.GetValue(IsOpenProperty); }
            set { this.SetValue(IsOpenProperty, value); }
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (e.GetPosition(this).X >= this.ActualWidth - ArrowWidth)
            {
                this.IsOpen = !this.IsOpen;
                e.Handled = true;
                return;
            }
            base.OnPreviewMouseLeftButtonDown(e);
        }

        private static void OnDropDownContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (RadSplitButton)d;
            if (e.NewValue is ContextMenu menu)
            {
                // WPF lets a context menu live only in its own popup, so it is opened in place of the button's.
                menu.SetBinding(DataContextProperty, new System.Windows.Data.Binding("DataContext") { Source = button });
                menu.Closed += (s, args) => button.IsOpen = false;
                return;
            }
            button.popup.Child = new Border
            {
                Background = SystemColors.ControlBrush,
                BorderBrush = SystemColors.ActiveBorderBrush,
                BorderThickness = new Thickness(1),
                Child = new ContentPresenter { Content = e.NewValue }
            };
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (RadSplitButton)d;
            if (button.DropDownContent is ContextMenu menu)
            {
                menu.PlacementTarget = button;
                menu.Placement = PlacementMode.Bottom;
                menu.IsOpen = (bool)e.NewValue;
                return;
            }
            button.popup.IsOpen = (bool)e.NewValue;
        }

        /// <summary>Draws the drop-down arrow over the button's right-hand part.</summary>
        private class ArrowAdorner : Adorner
        {
            public ArrowAdorner(UIElement button)
                : base(button)
            {
                this.IsHitTestVisible = false;
            }

            protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
            {
                var button = (Control)this.AdornedElement;
                var x = button.ActualWidth - ArrowWidth / 2;
                var y = button.ActualHeight / 2;
                var arrow = new System.Windows.Media.StreamGeometry();
                using (var g = arrow.Open())
                {
                    g.BeginFigure(new Point(x - 4, y - 2), true, true);
                    g.LineTo(new Point(x + 4, y - 2), false, false);
                    g.LineTo(new Point(x, y + 2), false, false);
                }
                drawingContext.DrawGeometry(button.Foreground, null, arrow);
            }
        }
    }
}
