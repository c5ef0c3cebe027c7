using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelvoVio.Converters
{
	/// <summary>
	/// True gives TrueString, false FalseString, and anything that is not a bool
	/// NotSpecifiedString.
	/// </summary>
	public class BoolToStringConverter : IValueConverter
	{
		public string TrueString { get; set; }
		public string FalseString { get; set; }
		public string NotSpecifiedString { get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value is bool b ? (b ? TrueString : FalseString) : NotSpecifiedString;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
