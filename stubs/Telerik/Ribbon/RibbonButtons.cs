// Stand-in for Telerik UI for WPF: the ribbon buttons (RadRibbonButton, RadRibbonToggleButton,
// RadRibbonSplitButton); each shows its Text when it has no other content and is laid out by Size.
using System.Windows;
using Telerik.Windows.Controls.RibbonView;

namespace Telerik.Windows.Controls
{
    public class RadRibbonButton : RadButton
    {
        public static readonly DependencyProperty TextProperty = RibbonButtonText.Register(typeof(RadRibbonButton));

        public static readonly DependencyProperty SizeProperty = RibbonButtonText.RegisterSize(typeof(RadRibbonButton));

        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        public ButtonSize Size
        {
            get { return (ButtonSize)this.GetValue(SizeProperty); }
            set { this.SetValue(SizeProperty, value); }
        }
    }

    public class RadRibbonToggleButton : System.Windows.Controls.Primitives.ToggleButton
    {
        public static readonly DependencyProperty TextProperty = RibbonButtonText.Register(typeof(RadRibbonToggleButton));

        public static readonly DependencyProperty SizeProperty = RibbonButtonText.RegisterSize(typeof(RadRibbonToggleButton));

        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        public ButtonSize Size
        {
            get { return (ButtonSize)this.GetValue(SizeProperty); }
            set { this.SetValue(SizeProperty, value); }
        }
    }

    public class RadRibbonSplitButton : RadSplitButton
    {
        public static readonly DependencyProperty TextProperty = RibbonButtonText.Register(typeof(RadRibbonSplitButton));

        public static readonly DependencyProperty SizeProperty = RibbonButtonText.RegisterSize(typeof(RadRibbonSplitButton));

        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        public ButtonSize Size
        {
            get { return (ButtonSize)this.GetValue(SizeProperty); }
            set { this.SetValue(SizeProperty, value); }
        }
    }

    /// <summary>Registers the Text and Size properties the ribbon buttons share.</summary>
    internal static class RibbonButtonText
    {
        public static DependencyProperty Register(System.Type owner)
        {
            return DependencyProperty.Register("Text", typeof(string), owner, new PropertyMetadata(null, OnTextChanged));
        }

        public static DependencyProperty RegisterSize(System.Type owner)
        {
            return DependencyProperty.Register("Size", typeof(ButtonSize), owner, new PropertyMetadata(ButtonSize.Medium, OnSizeChanged));
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (System.Windows.Controls.ContentControl)d;
            if (button.Content == null || button.Content is string)
            {
                button.Content = e.NewValue;
            }
        }

        /// <summary>
        /// Size only sets a minimum height of 48 for Large and a one-pixel margin here, and the
        /// text shows at every size, whereas Telerik's ribbon buttons also choose the large or
        /// small image by Size and show no text at Small.
        /// </summary>
        private static void OnSizeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var button = (FrameworkElement)d;
            button.MinHeight = (ButtonSize)e.NewValue == ButtonSize.Large ? 48 : 0;
            button.Margin = new Thickness(1);
        }
    }
}

namespace Telerik.Windows.Controls.RibbonView
{
    public enum ButtonSize
    {
        Small,
        Medium,
        Large,
    }
}
