using System;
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

        public virtual IObservable<T> Setup(IDeliveryScheme<T> postman)
        {
            return postman == null ? (IObservable<T>)_local : postman.Deliver(_local);
        }

        public virtual void Publish(T @event)
        {
            _local.OnNext(@event);
        }
    }
}
