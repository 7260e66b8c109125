// Stand-in for Telerik UI for WPF: RadWatermarkTextBox (a WPF TextBox), RadPasswordBox (a WPF
// PasswordBox in a control, since PasswordBox is sealed) and RadNumericUpDown (a TextBox holding a
// number that the arrow keys step by SmallChange).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// No watermark is kept or shown here; Telerik's RadWatermarkTextBox shows its WatermarkContent
    /// while the text is empty.
    /// </summary>
    public class RadWatermarkTextBox : TextBox
    {
    }

    public class RadPasswordBox : ContentControl
    {
        public static readonly RoutedEvent PasswordChangedEvent = PasswordBox.PasswordChangedEvent.AddOwner(typeof(RadPasswordBox));

        private readonly PasswordBox box = new PasswordBox();

        public RadPasswordBox()
        {
            this.Content = this.box;
            this.Focusable = false;
        }

        public event RoutedEventHandler PasswordChanged
        {
            add { this.AddHandler(PasswordChangedEvent, value); }
            remove { this.RemoveHandler(PasswordChangedEvent, value); }
        }

        public string Password
        {
            get { return this.box.Password; }
            set { this.box.Password = value; }
        }
    }

    /// <summary>
    /// This stub has no up and down buttons and no Minimum or Maximum, so the arrow keys step the
    /// value without bound; Telerik's RadNumericUpDown has both.
    /// </summary>
    public class RadNumericUpDown : TextBox
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double?), typeof(RadNumericUpDown), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty IsIntegerProperty =
            DependencyProperty.Register("IsInteger", typeof(bool), typeof(RadNumericUpDown), new PropertyMetadata(false, OnValueChanged));

        private bool updating;

        public double? Value
        {
            get { return (double?)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        public bool IsInteger
        {
            get { return (bool)this.GetValue(IsIntegerProperty); }
            set { this.SetValue(IsIntegerProperty, value); }
        }

        public double SmallChange { get; set; } = 1;

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                this.Value = (this.Value ?? 0) + (e.Key == Key.Up ? this.SmallChange : -this.SmallChange);
                e.Handled = true;
                return;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (this.updating)
            {
                return;
            }
            double parsed;
            this.updating = true;
            if (string.IsNullOrWhiteSpace(this.Text))
            {
                this.Value = null;
            }
            else if (double.TryParse(this.Text, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out parsed))
            {
                this.Value = this.IsInteger ? Math.Round(parsed) : parsed;
            }
            this.updating = false;
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            this.ShowValue();
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var input = (RadNumericUpDown)d;
            if (!input.updating)
            {
                input.ShowValue();
            }
        }

        private void ShowValue()
        {
            this.updating = true;
            this.Text = this.Value?.ToString(this.IsInteger ? "F0" : "G", CultureInfo.CurrentCulture) ?? string.Empty;
            this.updating = false;
        }
    }
}
