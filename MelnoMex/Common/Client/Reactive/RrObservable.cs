using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using BelvoVio.GraphQL.App;
using MelnoMex.Interfaces.Client.Reactive;

namespace MelnoMex.Common.Client.Reactive
{
    /// <summary>
    /// Observable factories. Nothing runs until the observable is subscribed, and it runs again
    /// for each subscriber; a throw becomes OnError.
    /// </summary>
    public static class RrObservable
    {
        /// <summary>
        /// Runs the action, then completes without a value.
        /// </summary>
        public static IObservable<T> Create<T>(Action action)
        {
            return Observable.Create<T>(o =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    o.OnError(e);
                    return Disposable.Empty;
                }

                o.OnCompleted();
                return Disposable.Empty;
            });
        }

        /// <summary>
        /// Runs the action, then gives one Unit (so callers can Select what the action set up)
        /// and completes.
        /// </summary>
        public static IObservable<Unit> Create(Action action)
        {
            return Create<Unit>(action).Concat(Observable.Return(Unit.Default));
        }

        /// <summary>
        /// Gives the function's value, then completes. A scheduler, when given, runs the function
        /// on it; cache runs it once for all subscribers instead of once each.
        /// </summary>
        public static IObservable<T> Create<T>(Func<T> fn, IScheduler scheduler = null, bool cache = false)
        {
            var result = Observable.Defer(() => Observable.Return(fn()));

            if (scheduler != null)
            {
                result = result.SubscribeOn(scheduler);
            }

            return cache ? result.Replay(1).RefCount() : result;
        }

        /// <summary>
        /// The observable the function returns, made when subscribed; null gives an empty one.
        /// </summary>
        public static IObservable<T> Create<T>(Func<IObservable<T>> fn)
        {
            return Observable.Defer(() => fn() ?? Observable.Empty<T>());
        }

        public static IObservable<T> Create<T>(Func<Task<T>> fn)
        {
            return Observable.FromAsync(fn);
        }

        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return Observable.Create(subscribe);
        }

        /// <summary>
        /// The observer is driven by the action; nothing is left to dispose.
        /// </summary>
        public static IObservable<T> Create<T>(Action<IObserver<T>> subscribe)
        {
            return Observable.Create<T>(o =>
            {
                subscribe(o);
                return Disposable.Empty;
            });
        }

        /// <summary>
        /// Deferred create: the subscribe function runs for each subscriber, when it subscribes.
        /// </summary>
        public static IObservable<T> DfrCreate<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            return Observable.Defer(() => Observable.Create(subscribe));
        }

        /// <summary>
        /// A live paged view: every query pushed on the subject starts again from the first page
        /// of the token (the lookup gets the query and a fresh token), and the view publishes
        /// each page the lookup returns; Continue fetches the next page of the latest query.
        /// Lookups run on the scheduler when one is given.
        /// </summary>
        public static IObservableQuery<Continuation<TResult>, TQuery> CreateViewFromQuery<TResult, TQuery>(this ISubject<TQuery> query, ContinuationToken token,
            Func<TQuery, ContinuationToken, IObservable<Continuation<TResult>>> lookup, IScheduler scheduler = null)
        {
            return new ObservableQuery<TResult, TQuery>(query, token, lookup, scheduler);
        }
    }
}
