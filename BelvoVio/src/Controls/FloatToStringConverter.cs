/*
 * Binding converter that shows a nullable float as a percentage string, one way only.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelvoVio.Controls
{
	public class FloatToStringConverter : IValueConverter
	{
		#region IValueConverter implementation

		public object Convert (object value, Type targetType, object parameter, CultureInfo culture)
		{
            float? hours = (float?)value;
            if(!hours.HasValue)
            {
                return "";
            }
			// Example: 4520 becomes 45.2, shown as "45%"; the escaped % is literal, so no
			// multiplication by 100 takes place.
			return (hours.Value / 100F).ToString ("0\\%");
		}

		public object ConvertBack (object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException ();
		}

		#endregion
	}
}
