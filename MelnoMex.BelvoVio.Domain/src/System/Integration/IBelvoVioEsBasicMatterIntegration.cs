/*
 * Groups the generators that turn stored procedure output into core matter events: creation,
 * update, property assignment and deletion, plus one generator typed to any ITenantDomainEvent.
 * The create and update generators share the MatterDomainEvent type.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Events;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;

namespace MelnoMex.BelvoVio.Domain.System.Integration
{
    public interface IBelvoVioEsBasicMatterIntegration
    {
        IStoredProcToEvents<MatterDomainEvent> MatterCreatedAndOtherEventsGenerator { get; }
        IStoredProcToEvents<MatterDomainEvent> MatterUpdatedAndOtherEventsGenerator { get; }
        IStoredProcToEvents<MatterPropertiesAssignedEvent> MatterPropertiesAssignedEventsGenerator { get; }
        IStoredProcToEvents<MatterDeletedEvent> MatterDeletedEventsGenerator { get; }
        IStoredProcToEvents<ITenantDomainEvent> OtherEventsGenerator { get; }
    }
}
