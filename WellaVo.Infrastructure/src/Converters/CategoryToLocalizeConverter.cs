namespace WellaVo.Infrastructure.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using WellaVo.Data.Models;

    /// <summary>
    /// Shows a category by its name in the user interface language: the German or Bulgarian name
    /// when that language is chosen and the name is set, else the default name.
    /// </summary>
    public class CategoryToLocalizeConverter : BaseConverter, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var category = value as Category;
            if (category == null)
            {
                return null;
            }

            var language = ApplicationSettings.UILanguage ?? string.Empty;
            if (string.Compare(language, "de", true) == 0 && !string.IsNullOrWhiteSpace(category.NameDe))
            {
                return category.NameDe;
            }

            if (string.Compare(language, "bg", true) == 0 && !string.IsNullOrWhiteSpace(category.NameBg))
            {
                return category.NameBg;
            }

            return category.Name;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
