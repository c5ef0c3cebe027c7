using System;
using System.Reactive.Linq;

namespace MelnoMex.Common.Client.Extensions
{
    /// <summary>
    /// Turns a plain value into a one-value sequence.
    /// </summary>
    public static class ObservableValueExtensions
    {
        /// <summary>
        /// Publishes the value, then completes.
        /// </summary>
        public static IObservable<T> ToObservable<T>(this T value)
        {
            return Observable.Return(value);
        }
    }
}
