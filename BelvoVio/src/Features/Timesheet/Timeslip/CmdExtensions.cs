/*
 * Builds a command whose executions push their parameter into a subject. That stream is limited
 * over exeLimiter, and each value it lets through becomes an event via value, which is passed to
 * publish.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using MelnoMex.Common.Client.Reactions.Commanding;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;

namespace BelvoVio.Features.Timesheet.Timeslip
{
    public static class CmdExtensions
    {
        public static IRxnCommand OnExecute<TReturnedEvent>(
            this Action<IEvent> publish,
            Func<object, TReturnedEvent> value,
            TimeSpan exeLimiter,
            Func<object, object> distinctSelector = null,
            IObservable<bool> canExecute = null) where TReturnedEvent : IEvent
        {
            var runner = new Subject<object>();

            // A non-null distinctSelector switches to the distinct variant, keyed on the
            // selector's result.
            var limited = distinctSelector == null
                ? runner.BufferFirstLast(exeLimiter).Do(forP =>
                {
                    publish.Invoke(value(forP));
                })
                : runner.BufferFirstLastDistinct(distinctSelector, exeLimiter).Do(forP =>
                {
                    publish.Invoke(value(forP));
                });

            // Rx operators are lazy, so the Do callbacks run only once this pipeline is
            // subscribed.
            limited.Until();

            // A null canExecute becomes a single true, which leaves the command enabled by
            // default.
            return new RxnCommand(new Action<object>(forP => runner.OnNext(forP)).ToCommand(), canExecute ?? Observable.Return(true));
        }
    }
}
