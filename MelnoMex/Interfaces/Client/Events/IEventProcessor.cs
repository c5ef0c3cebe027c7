using System;

namespace MelnoMex.Interfaces.Client.Events
{
    /// <summary>
    /// Reacts to every published T. The returned events (null means none) are published in turn.
    /// </summary>
    public interface IEventProcessor<in T>
    {
        IObservable<IEvent> Process(T @event);
    }
}
