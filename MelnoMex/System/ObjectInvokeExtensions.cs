using System.Linq;
using System.Reflection;

namespace System
{
    public static class ObjectInvokeExtensions
    {
        /// <summary>
        /// Calls the target's public instance method of that name whose parameters take the given
        /// arguments, and returns its result. A null target, or no such method, does nothing and
        /// returns null.
        /// </summary>
        public static object Invoke(this object target, string methodName, params object[] args)
        {
            if (target == null) return null;

            args = args ?? new object[0];
            var method = target.GetType()
                .GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);

            return method?.Invoke(target, args);
        }
    }
}
