using System;
using System.Windows.Input;
using MelnoMex.Interfaces.Client.Events;

namespace MelnoMex.Common.Client.Reactions.Commanding
{
    /// <summary>
    /// Commands that publish: each execution publishes the event made from the command parameter
    /// (nothing when that event is null).
    /// </summary>
    public static class RxnCommandExtensions
    {
        public static IRxnCommand OnExecute<TEvent>(this Action<IEvent> publish, Func<object, TEvent> toEvent, IObservable<bool> canExecute = null)
            where TEvent : IEvent
        {
            return new RxnCommand(new ActionCommand(p =>
            {
                var @event = toEvent(p);
                if (@event != null) publish(@event);
            }), canExecute);
        }

        public static IRxnCommand OnExecute<TParam, TEvent>(this Action<IEvent> publish, Func<TParam, TEvent> toEvent, IObservable<bool> canExecute = null)
            where TEvent : IEvent
        {
            return publish.OnExecute<TEvent>(p => toEvent((TParam)p), canExecute);
        }

        /// <summary>
        /// For a parameter-to-event function that returns events of different types.
        /// </summary>
        public static IRxnCommand OnExecute(this Action<IEvent> publish, Func<object, IEvent> toEvent, IObservable<bool> canExecute = null)
        {
            return publish.OnExecute<IEvent>(toEvent, canExecute);
        }

        /// <summary>
        /// Publishes the same event on every execution.
        /// </summary>
        public static IRxnCommand OnExecute(this Action<IEvent> publish, IEvent @event, IObservable<bool> canExecute = null)
        {
            return publish.OnExecute<IEvent>(_ => @event, canExecute);
        }

        public static ICommand ToCommand(this Action<object> execute)
        {
            return new ActionCommand(execute);
        }
    }
}
