namespace WellaVo.Infrastructure.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Shows a number without trailing zeros (2.500 gives "2.5", 3.00 gives "3").
    /// </summary>
    public class DecimalToStringTrimZeroConverter : BaseConverter, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The 28 optional digits cover decimal's maximum scale of 28, so no significant digit
            // is cut. Non-decimal values give null.
            return value is decimal number ? number.ToString("0.############################", culture) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
