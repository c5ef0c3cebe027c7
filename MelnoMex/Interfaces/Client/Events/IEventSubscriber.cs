using System;

namespace MelnoMex.Interfaces.Client.Events
{
    /// <summary>
    /// Something that reacts to the app's events. The event manager hands it the stream of
    /// everything published before it is used.
    /// </summary>
    public interface IEventSubscriber<T>
    {
        void ConfigureEventSource(IObservable<T> events);
    }
}
