/*
 * Generators for pending messages and for matter message add, update and delete events, each fed
 * from stored procedure output.
 */
using MelnoMex.BelvoVio.Domain.Client.Matter.Events;

namespace MelnoMex.BelvoVio.Domain.System.Integration
{
    public interface IBelvoVioEsMessagesIntegration
    {
        IStoredProcToEvents<PendingMessageAdded> PendingMessageAddedEventsGenerator { get; }
        IStoredProcToEvents<MatterMessageAdded> MatterMessageAddedEventsGenerator { get; }
        IStoredProcToEvents<MatterMessageUpdated> MatterMessageUpdatedGenerator { get; }
        IStoredProcToEvents<MatterMessageDeletedEvent> MatterMessageDeletedEventsGenerator { get; }
    }
}
