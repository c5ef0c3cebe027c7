using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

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

        public static IDisposable Run(this IScheduler scheduler, Action action)
        {
            return scheduler.Schedule(action);
        }

        /// <summary>
        /// Runs the function on the scheduler when subscribed, and gives its result.
        /// </summary>
        public static IObservable<T> Run<T>(this IScheduler scheduler, Func<T> fn)
        {
            return Observable.Create<T>(o => scheduler.Schedule(() =>
            {
                T result;
                try
                {
                    result = fn();
                }
                catch (Exception e)
                {
                    o.OnError(e);
                    return;
                }

                o.OnNext(result);
                o.OnCompleted();
            }));
        }

        /// <summary>
        /// Runs the action for each value on the UI scheduler and passes the value on.
        /// </summary>
        public static IObservable<T> UpdateUIWith<T>(this IObservable<T> source, Action<T> action)
        {
            return source.ObserveOn(UIScheduler ?? ImmediateScheduler.Instance).Do(action);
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

        public static IObservable<TProp> OnReaction<T, TProp>(this T source, IScheduler scheduler, Expression<Func<T, TProp>> property)
            where T : INotifyPropertyChanged
        {
            return source.OnReaction(property, false, scheduler);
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
