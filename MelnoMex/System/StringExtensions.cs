using Newtonsoft.Json;

namespace System
{
    /// <summary>
    /// JSON helpers seen by every file that imports System.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Newtonsoft's default form: invariant numbers, ISO dates in quotes (a UTC date ends in Z).
        /// </summary>
        public static string ToJson(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        /// <summary>
        /// An unset (null) value gives the type's default instead of throwing.
        /// </summary>
        public static T FromJson<T>(this string json)
        {
            return json == null ? default(T) : JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// string.Format with the current culture, e.g. "{0}: {1}".FormatWith("a", 1) gives "a: 1".
        /// </summary>
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(Globalization.CultureInfo.CurrentCulture, format, args);
        }

        public static bool IsNullOrWhitespace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}
