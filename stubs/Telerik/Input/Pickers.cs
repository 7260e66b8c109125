// Stand-in for Telerik UI for WPF: RadDatePicker and RadDateTimePicker, WPF DatePickers; the date-time
// picker's SelectedValue keeps its time of day while another date is picked, unless a time is typed.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Telerik.Windows.Controls
{
    public enum InputMode
    {
        DatePicker,
        TimePicker,
        DateTimePicker,
    }

    /// <summary>
    /// RadDatePicker is a bare WPF DatePicker here, with no SelectedValue, Culture or InputMode,
    /// while Telerik's RadDatePicker derives from RadDateTimePicker and has all three.
    /// </summary>
    public class RadDatePicker : DatePicker
    {
    }

    public class RadDateTimePicker : DatePicker
    {
        public static readonly DependencyProperty SelectedValueProperty =
            DependencyProperty.Register("SelectedValue", typeof(DateTime?), typeof(RadDateTimePicker), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedValueChanged));

        public static readonly DependencyProperty InputModeProperty =
            DependencyProperty.Register("InputMode", typeof(InputMode), typeof(RadDateTimePicker), new PropertyMetadata(InputMode.DateTimePicker));

        public static readonly DependencyProperty CultureProperty =
            DependencyProperty.Register("Culture", typeof(CultureInfo), typeof(RadDateTimePicker), new PropertyMetadata(null, OnCultureChanged));

        private bool updating;

        public DateTime? SelectedValue
        {
            get { return (DateTime?)this.GetValue(SelectedValueProperty); }
            set { this.SetValue(SelectedValueProperty, value); }
        }

        public InputMode InputMode
        {
            get { return (InputMode)this.GetValue(InputModeProperty); }
            set { this.SetValue(InputModeProperty, value); }
        }

        public CultureInfo Culture
        {
            get { return (CultureInfo)this.GetValue(CultureProperty); }
            set { this.SetValue(CultureProperty, value); }
        }

        protected override void OnSelectedDateChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectedDateChanged(e);
            if (this.updating)
            {
                return;
            }
            this.updating = true;
            var picked = this.SelectedDate;
            // InputMode here only decides whether the time of day is dropped; this stub has no
            // clock to pick a time from, unlike Telerik's control, which shows one in its
            // TimePicker and DateTimePicker modes.
            var time = this.InputMode == InputMode.DatePicker ? TimeSpan.Zero
                : picked?.TimeOfDay > TimeSpan.Zero ? picked.Value.TimeOfDay
                : this.SelectedValue?.TimeOfDay ?? TimeSpan.Zero;
            this.SelectedValue = picked?.Date + time;
            this.updating = false;
        }

        private static void OnSelectedValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (RadDateTimePicker)d;
            if (picker.updating)
            {
                return;
            }
            picker.updating = true;
            picker.SelectedDate = ((DateTime?)e.NewValue)?.Date;
            picker.updating = false;
        }

        private static void OnCultureChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue is CultureInfo culture)
            {
                ((FrameworkElement)d).Language = System.Windows.Markup.XmlLanguage.GetLanguage(culture.IetfLanguageTag);
            }
        }
    }
}
