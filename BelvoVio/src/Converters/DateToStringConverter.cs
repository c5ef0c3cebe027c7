using System;
using System.Globalization;
using Xamarin.Forms;

namespace BelvoVio.Converters
{
    /// <summary>
    /// Shows a date (DateTime or DateTimeOffset) as text in DateFormat, e.g. "ddd, MMM dd" gives
    /// "Mon, Dec 14"; anything else shows as it is. A format starting with "!" labels the
    /// current day "Today" (as the app's day headers do) and formats other days with the rest.
    /// </summary>
    public class DateToStringConverter : IValueConverter
    {
        public string DateFormat { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var format = DateFormat ?? "d";
            var todayAsWord = format.StartsWith("!");
            if (todayAsWord) format = format.Substring(1);

            if (value is DateTimeOffset offset) value = offset.DateTime;
            if (!(value is DateTime date)) return value?.ToString();

            return todayAsWord && date.Date == DateTime.Today ? "Today" : date.ToString(format, culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var text = value as string;
            if (text == "Today") return DateTime.Today;

            return DateTime.TryParseExact(text, (DateFormat ?? "d").TrimStart('!'), culture, DateTimeStyles.None, out var date) ? (object)date : null;
        }
    }
}
