using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelvoVio
{
    /// <summary>
    /// Binding converter that yields true only when the bound value equals the DateTime given as
    /// the parameter, comparing both date and time of day. A null parameter yields false.
    /// </summary>
    public class IsEqualDate : IValueConverter
    {
        #region Implemented Interfaces

        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both casts run before the null check, so a value or parameter that is not a DateTime
            // throws InvalidCastException.
            var selectedValue = (DateTime?)parameter;
            var currentValue = (DateTime?)value;

            //Avoid passing an invalid value
            if (parameter == null)
                return false;

            return selectedValue == currentValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
        #endregion
    }
}
