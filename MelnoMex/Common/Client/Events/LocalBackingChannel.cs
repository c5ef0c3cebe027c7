using System;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using MelnoMex.Interfaces;

namespace MelnoMex.Common.Client.Events
{
    /// <summary>
    /// An in-process channel: events published here come straight out of Setup's observable.
    /// </summary>
    public class LocalBackingChannel<T> : IEventBackingChannel<T>
    {
        private readonly Subject<T> _local = new Subject<T>();
        private readonly IScheduler _publishOn;

        public LocalBackingChannel() : this(null)
        {
        }

        /// <summary>
        /// Events are published on publishOn; null publishes them on the caller's thread.
        /// </summary>
        public LocalBackingChannel(IScheduler publishOn)
        {
            _publishOn = publishOn;
        }

        public virtual IObservable<T> Setup(IDeliveryScheme<T> postman)
        {
            return postman == null ? (IObservable<T>)_local : postman.Deliver(_local);
        }

        public virtual void Publish(T @event)
        {
            if (_publishOn == null)
                _local.OnNext(@event);
            else
                _publishOn.Schedule(() => _local.OnNext(@event));
        }
    }
}
