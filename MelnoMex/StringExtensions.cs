using System;
using System.Globalization;

namespace MelnoMex
{
    /// <summary>
    /// String helpers every MelnoMex namespace sees without a using.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// string.Format with the current culture, e.g. "{0}: {1}".FormatWith("a", 1) gives "a: 1".
        /// </summary>
        public static string FormatWith(this string format, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, format, args);
        }

        public static bool IsNullOrWhitespace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}
