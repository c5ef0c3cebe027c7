using MelnoMex.Interfaces.Client.Events;

namespace MelnoMex.Common.Client.Reactions.Interfaces
{
    /// <summary>
    /// An event that is pushed to the user's devices as it happens.
    /// </summary>
    public interface IReactiveEvent : IEvent
    {
    }
}
