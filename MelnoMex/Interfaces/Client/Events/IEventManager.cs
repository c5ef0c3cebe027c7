using System;

namespace MelnoMex.Interfaces.Client.Events
{
    /// <summary>
    /// The app's event bus: Publish sends an event to every subscriber and every processor of its
    /// type.
    /// </summary>
    public interface IEventManager<T>
    {
        void Publish(T @event);

        /// <summary>
        /// Every published event that is a TEvent, from the moment of subscription.
        /// </summary>
        IObservable<TEvent> CreateSubscription<TEvent>();
    }
}
