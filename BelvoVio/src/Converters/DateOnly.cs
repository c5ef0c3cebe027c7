using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelvoVio.Converters
{
	/// <summary>
	/// Shows only the date part of a DateTime, in the culture's short date form.
	/// </summary>
	public class DateOnly : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value is DateTime date ? date.ToString("d", culture) : value?.ToString();
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
