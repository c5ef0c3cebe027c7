using System.Reactive.Linq;

namespace System.Reactive
{
    public static class IObservableExtensions
    {
        /// <summary>
        /// The value as a one-value sequence. Called by its class name; as an extension method the
        /// same thing is MelnoMex.Common.Client.Extensions' ToObservable.
        /// </summary>
        public static IObservable<T> ToObservable<T>(T value)
        {
            return Observable.Return(value);
        }
    }
}
