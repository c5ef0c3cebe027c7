/*
 * Adds one to an integer bound value going to the view and subtracts one coming back, so the two
 * conversions undo each other.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
    public class CurrentHourPlusOneConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value + 1;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value - 1;
        }
    }
}
