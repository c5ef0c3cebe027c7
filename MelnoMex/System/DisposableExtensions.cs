using System.Collections.Generic;
using System.Linq;
using MelnoMex.Interfaces.Client;

namespace System
{
    /// <summary>
    /// Ties a disposable's lifetime to an owner: a bag (CompositeDisposable, List) or an
    /// IManageResources. Each returns the disposable itself, so calls can be chained or assigned.
    /// </summary>
    public static class DisposableExtensions
    {
        public static T DisposedBy<T>(this T me, ICollection<IDisposable> bag) where T : IDisposable
        {
            bag.Add(me);
            return me;
        }

        public static T DisposedBy<T>(this T me, IManageResources owner) where T : IDisposable
        {
            owner.OnDispose(me);
            return me;
        }

        /// <summary>
        /// Disposes each item in order; the collection itself is left as it is.
        /// </summary>
        public static void DisposeAll(this IEnumerable<IDisposable> disposables)
        {
            foreach (var d in disposables.ToArray())
            {
                d?.Dispose();
            }
        }
    }
}
