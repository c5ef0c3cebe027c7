using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using MelnoMex.Common.Client.Logging;
using MelnoMex.Common.Client.Reactive;
using MelnoMex.Interfaces.Client.Events;

namespace MelnoMex.Common.Client.Events
{
    /// <summary>
    /// The app's event bus. Publish sends an event through the backing channel; everything that
    /// comes out of the channel goes to every subscriber and to every connected processor of the
    /// event's type. Events a processor returns are published in turn. An error in a processor
    /// (thrown, or sent on its returned observable) is reported through OnError, and the
    /// processor keeps receiving later events.
    /// </summary>
    public class EventManager<T> : ReportsStatus, IEventManager<T>
    {
        private static readonly MethodInfo ConnectMethod = typeof(EventManager<T>).GetMethod(nameof(ConnectProcessor), BindingFlags.NonPublic | BindingFlags.Instance);

        private readonly IEventBackingChannel<T> _channel;
        private readonly Subject<T> _events = new Subject<T>();
        private readonly IDisposable _incoming;

        public EventManager() : this(new LocalBackingChannel<T>())
        {
        }

        public EventManager(IEventBackingChannel<T> channel)
        {
            _channel = channel;
            _incoming = _channel.Setup(null).Subscribe(_events.OnNext, OnError);
        }

        /// <summary>
        /// Every event published from now on.
        /// </summary>
        public IObservable<T> Events => _events;

        public void Publish(T @event)
        {
            if (@event == null) return;

            _channel.Publish(@event);
        }

        public IObservable<TEvent> CreateSubscription<TEvent>()
        {
            return _events.Where(e => e is TEvent).Select(e => (TEvent)(object)e);
        }

        /// <summary>
        /// Hands the publisher this manager's Publish.
        /// </summary>
        public void AddPublisher(IEventPublisher<T> publisher)
        {
            publisher.ConfigurePublishFunc(Publish);
        }

        /// <summary>
        /// Sends the processor every event of each type it declares with IEventProcessor&lt;X&gt;.
        /// Disposing the result disconnects it.
        /// </summary>
        public IDisposable AddProcessor(object processor)
        {
            var connections = new CompositeDisposable();

            foreach (var processes in ProcessedTypes(processor.GetType()))
            {
                var connect = ConnectMethod.MakeGenericMethod(processes);
                connections.Add((IDisposable)connect.Invoke(this, new[] { processor }));
            }

            return connections;
        }

        /// <summary>
        /// The event types a processor of this type declares.
        /// </summary>
        public static IEnumerable<Type> ProcessedTypes(Type processorType)
        {
            return processorType.GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEventProcessor<>))
                .Select(i => i.GetGenericArguments()[0]);
        }

        private IDisposable ConnectProcessor<TEvent>(IEventProcessor<TEvent> processor)
        {
            return CreateSubscription<TEvent>().Subscribe(e =>
            {
                try
                {
                    var reaction = processor.Process(e);
                    if (reaction == null) return;

                    // The reaction runs off the publisher's thread when a reaction scheduler is set,
                    // so a reaction that waits on the screen's thread does not hold it.
                    var scheduler = RxnExtensions.OnReactionScheduler;
                    (scheduler == null ? reaction : reaction.SubscribeOn(scheduler)).Subscribe(
                        result => { if (result is T next) Publish(next); },
                        error => OnError(error, "{0} failed to process {1}", processor.GetType().Name, e.GetType().Name));
                }
                catch (Exception error)
                {
                    OnError(error, "{0} failed to process {1}", processor.GetType().Name, e.GetType().Name);
                }
            });
        }

        public override void Dispose()
        {
            _incoming.Dispose();
            _events.OnCompleted();
            base.Dispose();
        }
    }
}
