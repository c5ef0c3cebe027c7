using System.Reflection;

namespace MelnoMex.Interfaces.Client.Extensions
{
    /// <summary>
    /// Reads and writes an object's public instance properties by name (case-sensitive).
    /// </summary>
    public static class PropertyExtensions
    {
        public static PropertyInfo GetPropertyDef(this object target, string propertyName)
        {
            if (target == null || propertyName == null) return null;

            return target.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
        }

        public static bool HasProperty(this object target, string propertyName)
        {
            return target.GetPropertyDef(propertyName) != null;
        }

        /// <summary>
        /// The property's value, or null when there is no such property.
        /// </summary>
        public static object GetProperty(this object target, string propertyName)
        {
            return target.GetPropertyDef(propertyName)?.GetValue(target);
        }

        /// <summary>
        /// Sets the property when it exists and can be written; otherwise does nothing.
        /// </summary>
        public static void SetProperty(this object target, string propertyName, object value)
        {
            var property = target.GetPropertyDef(propertyName);
            if (property != null && property.CanWrite)
            {
                property.SetValue(target, value);
            }
        }
    }
}
