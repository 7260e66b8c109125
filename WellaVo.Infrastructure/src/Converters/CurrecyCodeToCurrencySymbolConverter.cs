namespace WellaVo.Infrastructure.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Shows a currency code as its symbol where one is known (EUR gives €), else as the code.
    /// </summary>
    public class CurrecyCodeToCurrencySymbolConverter : BaseConverter, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var code = value as string;
            string symbol;
            return code != null && CurrencyTools.TryGetCurrencySymbol(code, out symbol) ? symbol : code;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
