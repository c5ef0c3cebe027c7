using System.Collections;

namespace MelnoMex.Common.Client.Reactions.Commanding
{
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// How many items the sequence has, whatever their type.
        /// </summary>
        public static int Count(IEnumerable items)
        {
            var count = 0;
            foreach (var _ in items) count++;
            return count;
        }
    }
}
