using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelvoVio.Converters
{
	/// <summary>
	/// True (e.g. a button marked to hide) fades the view to 0.3 so it can still be seen and
	/// tapped; false or any other value leaves it fully opaque.
	/// </summary>
	public class BoolToOpacityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value is bool b && b ? 0.3 : 1.0;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
