using System.Reflection;

namespace MelnoMex
{
    /// <summary>
    /// Reflection helpers every MelnoMex namespace sees without a using.
    /// </summary>
    public static class ObjectExtensions
    {
        /// <summary>
        /// The public instance property of that exact (case-sensitive) name, or null when the
        /// object's type has none.
        /// </summary>
        public static PropertyInfo GetPropertyDef(this object target, string propertyName)
        {
            if (target == null || propertyName == null) return null;

            return target.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
        }
    }
}
