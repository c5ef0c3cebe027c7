/*
 * Event contracts carrying a record version id and its table name; the failed variant adds an
 * error id and message.
 */
using MelnoMex.Interfaces.Client.Events;

namespace MelnoMex.BelvoVio.Domain.System.Integration.Events
{
    public interface IBelvoVioEvent : IEvent
    {
        long RvId { get; set; }
        string RvTable { get; set; }
    }

    public interface IBelvoVioFailedEvent : IBelvoVioEvent, IEvent
    {
        string ErrorId { get; set; }
        string Error { get; set; }
    }
}
