using MelnoMex.Interfaces.Client.Events;

namespace MelnoMex.Interfaces.Client.Commands
{
    /// <summary>
    /// An event that a service carries out.
    /// </summary>
    public interface IServiceCommand : IEvent
    {
    }
}
