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

        /// <summary>
        /// Adds the entry, or replaces the value already under that key.
        /// </summary>
        public static void AddReplace<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }
    }
}
