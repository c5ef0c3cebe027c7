using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using MelnoMex.Common.Client.Logging;

namespace MelnoMex.Common.Client.Reactive
{
    /// <summary>
    /// Reactions to property changes and the helpers that put their results on the screen.
    /// The schedulers are set once at start-up; unset, work runs on the calling thread.
    /// </summary>
    public static class RxnExtensions
    {
        /// <summary>
        /// Where property reactions are observed when the caller names no scheduler.
        /// </summary>
        public static IScheduler OnReactionScheduler { get; set; }

        /// <summary>
        /// The screen's thread: UpdateUIWith runs its action here.
        /// </summary>
        public static IScheduler UIScheduler { get; set; }

        /// <summary>
        /// Where Until subscribes.
        /// </summary>
        public static IScheduler UntilScheduler { get; set; }

        /// <summary>
        /// Runs the action on the scheduler straight away (whether or not anyone subscribes); the
        /// result completes once it has run. Run never throws: a failure goes to the app's log
        /// (ReportsStatusLogging), and so to the error channels, and the result just completes.
        /// </summary>
        public static IObservable<Unit> Run(this IScheduler scheduler, Action action)
        {
            return scheduler.Run(() =>
            {
                action();
                return Unit.Default;
            });
        }

        /// <summary>
        /// As Run(action), giving the function's result; nothing when it failed.
        /// </summary>
        public static IObservable<T> Run<T>(this IScheduler scheduler, Func<T> fn)
        {
            var result = new AsyncSubject<T>();

            scheduler.Schedule(() =>
            {
                try
                {
                    result.OnNext(fn());
                }
                catch (Exception e)
                {
                    ReportsStatusLogging.Log.OnError(e);
                }

                result.OnCompleted();
            });

            return result;
        }

        /// <summary>
        /// Rate limit: the first value passes at once and opens a window; the last value that
        /// arrives during the window passes when it closes (and opens the next).
        /// </summary>
        public static IObservable<T> BufferFirstLast<T>(this IObservable<T> source, TimeSpan window, IScheduler scheduler = null)
        {
            scheduler = scheduler ?? DefaultScheduler.Instance;

            return Observable.Create<T>(o =>
            {
                var gate = new object();
                var open = false;
                var hasPending = false;
                var pending = default(T);
                var timer = new SerialDisposable();

                Action closeWindow = null;
                closeWindow = () =>
                {
                    lock (gate)
                    {
                        if (!hasPending)
                        {
                            open = false;
                            return;
                        }

                        var next = pending;
                        hasPending = false;
                        pending = default(T);
                        o.OnNext(next);
                        timer.Disposable = scheduler.Schedule(window, closeWindow);
                    }
                };

                var subscription = source.Subscribe(value =>
                {
                    lock (gate)
                    {
                        if (open)
                        {
                            pending = value;
                            hasPending = true;
                            return;
                        }

                        open = true;
                        o.OnNext(value);
                        timer.Disposable = scheduler.Schedule(window, closeWindow);
                    }
                }, o.OnError, o.OnCompleted);

                return new CompositeDisposable(subscription, timer);
            });
        }

        /// <summary>
        /// Drops repeats: a value passes unless one with the same key passed less than window ago.
        /// </summary>
        public static IObservable<T> BufferFirstLastDistinct<T>(this IObservable<T> source, Func<T, object> keySelector, TimeSpan window, IScheduler scheduler = null)
        {
            scheduler = scheduler ?? DefaultScheduler.Instance;

            return Observable.Defer(() =>
            {
                var passed = new Dictionary<object, DateTimeOffset>();

                return source.Where(value =>
                {
                    var key = keySelector(value) ?? string.Empty;
                    var now = scheduler.Now;
                    lock (passed)
                    {
                        if (passed.TryGetValue(key, out var at) && now - at < window) return false;

                        passed[key] = now;
                        return true;
                    }
                });
            });
        }

        /// <summary>
        /// One at a time: the first value passes, and each later one waits until release signals
        /// that the one before it is done.
        /// </summary>
        public static IObservable<T> Throttle<T, TRelease>(this IObservable<T> source, IObservable<TRelease> release)
        {
            return Observable.Create<T>(o =>
            {
                var gate = new object();
                var waiting = new Queue<T>();
                var busy = false;

                var released = release.Subscribe(_ =>
                {
                    lock (gate)
                    {
                        if (waiting.Count == 0)
                        {
                            busy = false;
                            return;
                        }

                        o.OnNext(waiting.Dequeue());
                    }
                });

                var values = source.Subscribe(value =>
                {
                    lock (gate)
                    {
                        if (busy)
                        {
                            waiting.Enqueue(value);
                            return;
                        }

                        busy = true;
                        o.OnNext(value);
                    }
                }, o.OnError, o.OnCompleted);

                return new CompositeDisposable(values, released);
            });
        }

        /// <summary>
        /// Runs the action for each value on the UI scheduler and passes the value on.
        /// </summary>
        public static IObservable<T> UpdateUIWith<T>(this IObservable<T> source, Action<T> action)
        {
            return source.ObserveOn(UIScheduler ?? ImmediateScheduler.Instance).Do(action);
        }

        /// <summary>
        /// As UpdateUIWith(action), running the action on duringScheduler instead; null means the
        /// UI scheduler.
        /// </summary>
        public static IObservable<T> UpdateUIWith<T>(this IObservable<T> source, Action<T> action, IScheduler duringScheduler)
        {
            return duringScheduler == null ? source.UpdateUIWith(action) : source.ObserveOn(duringScheduler).Do(action);
        }

        /// <summary>
        /// Runs then for each value that meets the condition, and passes every value on.
        /// </summary>
        public static IObservable<T> If<T>(this IObservable<T> source, Func<T, bool> condition, Action<T> then)
        {
            return source.Do(value =>
            {
                if (condition(value)) then(value);
            });
        }

        /// <summary>
        /// Feeds every value (and the end or error) of the source into the target until the
        /// returned subscription is disposed.
        /// </summary>
        public static IDisposable PipeTo<T>(this IObservable<T> source, IObserver<T> target)
        {
            return source.Subscribe(target);
        }

        /// <summary>
        /// Starts the reaction: subscribes and keeps it alive until the returned subscription is
        /// disposed. An error ends the reaction and is handed to onError.
        /// </summary>
        public static IDisposable Until<T>(this IObservable<T> source, Action<Exception> onError = null)
        {
            var subscribeOn = UntilScheduler == null ? source : source.SubscribeOn(UntilScheduler);

            return subscribeOn.Subscribe(_ => { }, e => onError?.Invoke(e));
        }

        /// <summary>
        /// As Until(onError), handing an error to the reporter's OnError.
        /// </summary>
        public static IDisposable Until<T>(this IObservable<T> source, MelnoMex.Interfaces.Client.Logging.IReportStatus reporter)
        {
            return source.Until(reporter.OnError);
        }

        /// <summary>
        /// The value of the property each time it changes (and its current value first when
        /// initial is true).
        /// </summary>
        public static IObservable<TProp> OnReaction<T, TProp>(this T source, Expression<Func<T, TProp>> property, bool initial = false, IScheduler scheduler = null)
            where T : INotifyPropertyChanged
        {
            var name = PropertyName(property);
            var getter = property.Compile();

            var changes = Changes(source)
                .Where(changed => string.IsNullOrEmpty(changed) || changed == name)
                .Select(_ => getter(source));

            if (initial)
            {
                changes = Observable.Defer(() => Observable.Return(getter(source))).Concat(changes);
            }

            return ObserveOn(changes, scheduler);
        }

        /// <summary>
        /// The values of the named properties, by property name, each time any one of them
        /// changes; read one with ValueOf.
        /// </summary>
        public static IObservable<Dictionary<string, object>> OnReaction<T>(this T source, IScheduler scheduler, params Expression<Func<T, object>>[] properties)
            where T : INotifyPropertyChanged
        {
            return source.OnReaction(false, scheduler, properties);
        }

        /// <summary>
        /// The value a reaction gave for the property the selector names (by name, so a selector
        /// of another type with the same property name reads the same value).
        /// </summary>
        public static TValue ValueOf<TSource, TValue>(this IDictionary<string, object> values, Expression<Func<TSource, TValue>> property)
        {
            return values.TryGetValue(PropertyName(property), out var value) && value is TValue typed ? typed : default(TValue);
        }

        /// <summary>
        /// The values of all the named properties, by property name, each time any one of them
        /// changes (and first straight away when initial is true).
        /// </summary>
        public static IObservable<Dictionary<string, object>> OnReaction<T>(this T source, bool initial, IScheduler scheduler, params Expression<Func<T, object>>[] properties)
            where T : INotifyPropertyChanged
        {
            var getters = properties.ToDictionary(PropertyName, p => p.Compile());
            Func<Dictionary<string, object>> snapshot = () => getters.ToDictionary(g => g.Key, g => g.Value(source));

            var changes = Changes(source)
                .Where(changed => string.IsNullOrEmpty(changed) || getters.ContainsKey(changed))
                .Select(_ => snapshot());

            if (initial)
            {
                changes = Observable.Defer(() => Observable.Return(snapshot())).Concat(changes);
            }

            return ObserveOn(changes, scheduler);
        }

        /// <summary>
        /// The same as OnReaction: the property's value each time it changes.
        /// </summary>
        public static IObservable<TProp> OnReactionTo<T, TProp>(this T source, Expression<Func<T, TProp>> property, bool initial = false, IScheduler scheduler = null)
            where T : INotifyPropertyChanged
        {
            return source.OnReaction(property, initial, scheduler);
        }

        /// <summary>
        /// The selector's value now and again after every property change of the source, until
        /// the lifetime is disposed (then it completes). The selector may read anything, so even
        /// a field with no change event of its own is re-read whenever the source changes.
        /// </summary>
        public static IObservable<TProp> Observe<T, TProp>(this T source, Func<T, TProp> selector, ICollection<IDisposable> lifetime)
            where T : INotifyPropertyChanged
        {
            var ended = new AsyncSubject<Unit>();
            lifetime.Add(Disposable.Create(() =>
            {
                ended.OnNext(Unit.Default);
                ended.OnCompleted();
            }));

            return Observable.Defer(() => Observable.Return(selector(source)))
                .Concat(Changes(source).Select(_ => selector(source)))
                .TakeUntil(ended);
        }

        private static IObservable<string> Changes(INotifyPropertyChanged source)
        {
            return Observable.FromEventPattern<PropertyChangedEventHandler, PropertyChangedEventArgs>(
                    h => source.PropertyChanged += h,
                    h => source.PropertyChanged -= h)
                .Select(e => e.EventArgs.PropertyName);
        }

        private static IObservable<T> ObserveOn<T>(IObservable<T> source, IScheduler scheduler)
        {
            var on = scheduler ?? OnReactionScheduler;
            return on == null ? source : source.ObserveOn(on);
        }

        private static string PropertyName(LambdaExpression property)
        {
            var body = property.Body;
            if (body is UnaryExpression unary && (body.NodeType == ExpressionType.Convert || body.NodeType == ExpressionType.ConvertChecked))
            {
                body = unary.Operand;
            }

            if (body is MemberExpression member)
            {
                return member.Member.Name;
            }

            throw new ArgumentException("Expected a property, e.g. p => p.Name, not {0}".FormatWith(property));
        }
    }
}
