using System;

namespace MelnoMex.Interfaces.Client.Events
{
    /// <summary>
    /// Something that publishes events of its own accord. The event manager hands it the publish
    /// function before it is used.
    /// </summary>
    public interface IEventPublisher<T>
    {
        void ConfigurePublishFunc(Action<T> eventFunc);
    }
}
