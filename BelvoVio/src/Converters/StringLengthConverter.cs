using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelvoVio.Converters
{
	/// <summary>
	/// Shortens a string longer than MaxLength to its first MaxLength characters followed by "...",
	/// so a long value fits on one row. Other values pass through unchanged.
	/// </summary>
	public class StringLengthConverter : IValueConverter
	{
		public int MaxLength { get; set; } = 20;

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var text = value as string;
			return text != null && text.Length > MaxLength ? text.Substring(0, MaxLength) + "..." : value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
