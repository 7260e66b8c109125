// Stand-in for Telerik UI for WPF: RadMaskedNumericInput, a WPF TextBox holding a number whose mask
// ("#2.5": digits before and after the separator) sets the shown decimals; the value is parsed in its
// Culture and taken on lost focus or on each change as UpdateValueEvent says.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.MaskedInput;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// Any text can be typed here, and of the mask only the digits after '.' are read, to set how
    /// many decimals the shown value gets; Telerik's masked input lets in only what fits the mask.
    /// </summary>
    public class RadMaskedNumericInput : TextBox
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(double?), typeof(RadMaskedNumericInput), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register("Mask", typeof(string), typeof(RadMaskedNumericInput), new PropertyMetadata(null, (d, e) => ((RadMaskedNumericInput)d).ShowValue()));

        private bool updating;

        public event EventHandler<RadRoutedEventArgs> ValueChanged;

        public double? Value
        {
            get { return (double?)this.GetValue(ValueProperty); }
            set { this.SetValue(ValueProperty, value); }
        }

        public string Mask
        {
            get { return (string)this.GetValue(MaskProperty); }
            set { this.SetValue(MaskProperty, value); }
        }

        public CultureInfo Culture { get; set; } = CultureInfo.CurrentCulture;

        /// <summary>
        /// InputBehavior, AutoFillNumberGroupSeparators, AllowSkipPlaceholders,
        /// IsLastPositionEditable and TextMode are stored but nothing in this stub reads them,
        /// whereas Telerik's control applies them while the value is typed.
        /// </summary>
        public InputBehavior InputBehavior { get; set; }

        public bool AutoFillNumberGroupSeparators { get; set; }

        public bool AllowSkipPlaceholders { get; set; }

        public bool AllowInvalidValues { get; set; } = true;

        public bool IsLastPositionEditable { get; set; }

        public SelectionOnFocus SelectionOnFocus { get; set; }

        public TextMode TextMode { get; set; }

        public UpdateValueEvent UpdateValueEvent { get; set; } = UpdateValueEvent.PropertyChanged;

        protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            switch (this.SelectionOnFocus)
            {
                case SelectionOnFocus.SelectAll:
                case SelectionOnFocus.DefaultSelectAll:
                    this.SelectAll();
                    break;
                case SelectionOnFocus.CaretToBeginning:
                    this.Select(0, 0);
                    break;
                case SelectionOnFocus.CaretToEnd:
                    this.Select(this.Text.Length, 0);
                    break;
            }
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (!this.updating && this.UpdateValueEvent == UpdateValueEvent.PropertyChanged)
            {
                this.TakeText();
            }
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            this.TakeText();
            this.ShowValue();
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var input = (RadMaskedNumericInput)d;
            if (!input.updating)
            {
                input.ShowValue();
            }
            input.ValueChanged?.Invoke(input, new RadRoutedEventArgs());
        }

        private void TakeText()
        {
            double parsed;
            double? value = null;
            if (double.TryParse(this.Text, NumberStyles.Float | NumberStyles.AllowThousands, this.Culture, out parsed))
            {
                value = parsed;
            }
            else if (!string.IsNullOrWhiteSpace(this.Text) && !this.AllowInvalidValues)
            {
                this.ShowValue();
                return;
            }
            this.updating = true;
            this.Value = value;
            this.updating = false;
        }

        private void ShowValue()
        {
            var separator = this.Mask?.IndexOf('.') ?? -1;
            int decimals;
            var format = separator >= 0 && int.TryParse(this.Mask.Substring(separator + 1), out decimals) ? "F" + decimals : "G";
            this.updating = true;
            this.Text = this.Value?.ToString(format, this.Culture) ?? string.Empty;
            this.updating = false;
        }
    }

    public enum SelectionOnFocus
    {
        Unchanged,
        SelectAll,
        CaretToBeginning,
        CaretToEnd,
        DefaultSelectAll,
    }
}

namespace Telerik.Windows.Controls.MaskedInput
{
    public enum InputBehavior
    {
        Replace,
        Insert,
    }

    public enum TextMode
    {
        MaskedText,
        PlainText,
    }

    public enum UpdateValueEvent
    {
        PropertyChanged,
        LostFocus,
    }
}
