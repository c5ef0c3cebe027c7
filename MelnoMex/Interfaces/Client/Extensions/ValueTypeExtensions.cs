using System;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace MelnoMex.Interfaces.Client.Extensions
{
    /// <summary>
    /// More readings of stored setting text (beside ConversionExtensions), and attribute and
    /// property copying by name. Times are read in the invariant culture.
    /// </summary>
    public static class ValueTypeExtensions
    {
        /// <summary>
        /// Null or blank is null, not 0.
        /// </summary>
        public static int? AsNullableInt(this string value)
        {
            return string.IsNullOrWhiteSpace(value) ? (int?)null : value.AsInt();
        }

        /// <summary>
        /// The form TimeSpan.ToString writes, e.g. "00:05:00"; null or blank is zero.
        /// </summary>
        public static TimeSpan AsTimeSpan(this string value)
        {
            return string.IsNullOrWhiteSpace(value) ? TimeSpan.Zero : TimeSpan.Parse(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Whether the type's named property carries attribute T (inherited ones count).
        /// </summary>
        public static bool HasAttribute<T>(this Type type, string propertyName) where T : Attribute
        {
            var property = type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
            return property != null && property.GetCustomAttributes(typeof(T), true).Any();
        }

        /// <summary>
        /// Copies every readable public property of source onto the same-named property of target
        /// that can be written (a private setter too); others are left alone. Returns target.
        /// </summary>
        public static object CopyToUsing(object source, object target)
        {
            if (source == null || target == null) return target;

            foreach (var from in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetIndexParameters().Length == 0))
            {
                var to = target.GetType().GetProperty(from.Name, BindingFlags.Public | BindingFlags.Instance);
                if (to == null || to.GetSetMethod(true) == null || !to.PropertyType.IsAssignableFrom(from.PropertyType)) continue;

                to.SetValue(target, from.GetValue(source));
            }

            return target;
        }
    }
}
