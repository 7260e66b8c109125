/*
 * Binds a transport-type category id to a group of radio buttons, each of which names a
 * TransportTypeEnum member as its converter parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using WellaVo.Data.Models;

namespace WellaVo.Infrastructure.Converters {

    public class TransportEnumToRadioButtonConverter : IValueConverter {

        #region IValueConverter Members

        /// <summary>
        /// Looks up the category for the id, casts its No to TransportTypeEnum and compares that
        /// name case-insensitively with the parameter. A null parameter or value gives UnsetValue,
        /// and value must be a boxed int.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {
            string enumString = parameter as string;
            if (enumString == null || value == null) {
                return DependencyProperty.UnsetValue;
            }
            var id = (int)value;
            TransportTypeEnum transportType = (TransportTypeEnum)CategoryEnums.GetCategoryById(id).No;
            return string.Compare(enumString, transportType.ToString(), true) == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {

            string enumString = parameter as string;
            // An unchecked button writes nothing back, so only the newly checked button sets the
            // id.
            if (!(bool)value) {
                return DependencyProperty.UnsetValue;
            }
            // Writes back the id of the transport type category whose No is the enum's value,
            // the id that Convert reads.
            return CategoryEnums.GetCategoryTypeItemId(CategoryTypeEnum.TransportType, (int)Enum.Parse(typeof(TransportTypeEnum), enumString, true));
        }

        #endregion IValueConverter Members
    }
}
