using System;
using System.Globalization;

namespace MelnoMex.Interfaces.Client.Extensions
{
    /// <summary>
    /// Reads stored setting text as a value. Empty or unreadable text gives the type's default
    /// (false, 0, the enum's zero value).
    /// </summary>
    public static class ConversionExtensions
    {
        public static bool AsBool(this string value)
        {
            return bool.TryParse(value?.Trim(), out var result) && result;
        }

        public static int AsInt(this string value)
        {
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : 0;
        }

        public static decimal AsDecimal(this string value)
        {
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out var result) ? result : 0m;
        }

        /// <summary>
        /// By name (any case) or by number, e.g. "Automatic" or "0".
        /// </summary>
        public static T AsEnum<T>(this string value) where T : struct
        {
            return Enum.TryParse(value?.Trim(), true, out T result) ? result : default(T);
        }

        public static Guid AsGuid(this string value)
        {
            return Guid.TryParse(value, out var result) ? result : Guid.Empty;
        }
    }
}
