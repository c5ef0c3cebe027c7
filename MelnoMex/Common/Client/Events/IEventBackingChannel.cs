using System;
using MelnoMex.Interfaces;

namespace MelnoMex.Common.Client.Events
{
    /// <summary>
    /// The transport under an event manager: what is published goes in, and Setup gives what
    /// comes out, delivered by the postman.
    /// </summary>
    public interface IEventBackingChannel<T>
    {
        IObservable<T> Setup(IDeliveryScheme<T> postman);

        void Publish(T @event);
    }
}
