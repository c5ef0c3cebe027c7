using System.Collections.Generic;

namespace System
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Runs the action for each item, in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }
    }
}
