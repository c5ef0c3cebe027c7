using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelvoVio
{
    /// <summary>
    /// Binds a bool the other way round (true shows as false), in both directions.
    /// </summary>
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }
}
