/*
 * Generators that turn stored procedure output into user create, update and remove events and into
 * user role assignments.
 */
using MelnoMex.BelvoVio.Client.App.Events;

namespace MelnoMex.BelvoVio.Domain.System.Integration
{
    public interface IBelvoVioEsUserIntegration
    {
        IStoredProcToEvents<UserUpdatedEvent> UserUpdatedEventsGenerator { get; }
        IStoredProcToEvents<UserCreatedEvent> UserCreatedEventsGenerator { get; }
        IStoredProcToEvents<UserRemovedEvent> UserRemovedEventsGenerator { get; }
        IStoredProcToEvents<UserRoleAssignedEvent> UserRoleAssignedEventsGenerator { get; }
    }
}
