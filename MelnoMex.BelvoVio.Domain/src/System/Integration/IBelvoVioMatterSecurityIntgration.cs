/*
 * Generators for matter security rule setup, tenant role creation and update, and lookup updates,
 * each yielding one event type from stored procedure output.
 */
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using MelnoMex.BelvoVio.Client.App.Matter.Events;

namespace MelnoMex.BelvoVio.Domain.System.Integration
{
    public interface IBelvoVioMatterSecurityIntgration
    {
        IStoredProcToEvents<MatterSecurityRuleSetup> MatterSecuritySettingSetupGenerator { get; }
        IStoredProcToEvents<TenantRoleCreated> TenantRoleCreatedGenerator { get; }
        IStoredProcToEvents<TenantRoleUpdated> TenantRoleUpdatedGenerator { get; }
        IStoredProcToEvents<LookupUpdatedEvent> LookupUpdatedEventGenerator { get; }
    }
}
