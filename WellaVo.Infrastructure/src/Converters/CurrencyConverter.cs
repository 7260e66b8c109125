namespace WellaVo.Infrastructure.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using WellaVo.Data.Models;

    /// <summary>
    /// Shows a currency as its symbol where one is known for its code (EUR gives €), else as its
    /// code.
    /// </summary>
    public class CurrencyConverter : BaseConverter, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var currency = value as Currency;
            if (currency == null)
            {
                return null;
            }

            string symbol;
            return CurrencyTools.TryGetCurrencySymbol(currency.Code, out symbol) ? symbol : currency.Code;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
