using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelvoVio.Converters
{
	/// <summary>
	/// A null value gives NullIsTrue, any other value the opposite.
	/// </summary>
	public class NullToBoolConverter : IValueConverter
	{
		public bool NullIsTrue { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value == null ? NullIsTrue : !NullIsTrue;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
