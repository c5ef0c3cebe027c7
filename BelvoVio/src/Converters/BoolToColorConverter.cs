using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelvoVio.Converters
{
	/// <summary>
	/// True gives TrueColor, false FalseColor, and anything that is not a bool NotSpecifiedColor.
	/// </summary>
	public class BoolToColorConverter : IValueConverter
	{
		public Color TrueColor { get; set; } = Color.Default;
		public Color FalseColor { get; set; } = Color.Default;
		public Color NotSpecifiedColor { get; set; } = Color.Default;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value is bool b ? (b ? TrueColor : FalseColor) : NotSpecifiedColor;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
