namespace WellaVo.Infrastructure.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using WPFLocalizeExtension.Extensions;

    /// <summary>
    /// Shows a name (an enum value's, for example) as the localized string of that key.
    /// </summary>
    public class StringToLocalizeTextConverter : BaseConverter, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var key = value as string;
            return string.IsNullOrEmpty(key) ? key : LocExtension.GetLocalizedValue<string>("WellaVo.Resources:Strings:" + key);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
