using System;

namespace MelnoMex.Interfaces.Client.Events
{
    /// <summary>
    /// An event that carries its own identity, so a reply can name the event it answers.
    /// </summary>
    public interface IUniqueEvent : IEvent
    {
        Guid Id { get; }
    }
}
