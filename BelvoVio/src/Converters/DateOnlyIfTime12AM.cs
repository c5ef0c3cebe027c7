using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelvoVio.Converters
{
	/// <summary>
	/// A DateTime at exactly midnight (12 AM, no time recorded) shows as its date only; any other
	/// time shows as date and time, in the culture's short forms.
	/// </summary>
	public class DateOnlyIfTime12AM : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is DateTime date)) return value?.ToString();

			return date.ToString(date.TimeOfDay == TimeSpan.Zero ? "d" : "g", culture);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
