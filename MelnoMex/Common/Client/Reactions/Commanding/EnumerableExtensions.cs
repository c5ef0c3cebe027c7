using System;
using System.Collections.Generic;
using System.Linq;

namespace MelnoMex.Common.Client.Reactions.Commanding
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// False for null as well as for empty.
        /// </summary>
        public static bool AnyItems<T>(this IEnumerable<T> items)
        {
            return items != null && items.Any();
        }

        /// <summary>
        /// The items whose selected text contains the filter, ignoring case; a blank filter keeps
        /// them all.
        /// </summary>
        public static IEnumerable<T> Filter<T>(this IEnumerable<T> items, string filter, Func<T, string> text)
        {
            if (string.IsNullOrWhiteSpace(filter)) return items;

            return items.Where(i => (text(i) ?? string.Empty).IndexOf(filter.Trim(), StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}
