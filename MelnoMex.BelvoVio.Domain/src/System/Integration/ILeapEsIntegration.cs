/*
 * Combines the matter, party, messages, timesheet, document, security and user generator sets with
 * other integrations, and adds a generator for legacy staff-to-matter associations. Some base
 * interfaces are reached more than once through inheritance; C# merges them, so each generator is
 * implemented once.
 */
using MelnoMex.BelvoVio.Client.App.Matter.Events;
using MelnoMex.BelvoVio.Domain.Client.Matter.Events;
using MelnoMex.BelvoVio.Domain.Events;
using MelnoMex.BelvoVio.Interfaces.Data.Sync.Events;
using MelnoMex.BelvoVio.Client.App;
using MelnoMex.BelvoVio.Client.App.Matter.Events.Interfaces;

namespace MelnoMex.BelvoVio.Domain.System.Integration
{
    public interface ILeapEsIntegration : IBelvoVioEsFullIntergation, IBelvoVioEsMatterIntegration, IBelvoVioEsBasicMatterIntegration, IBelvoVioEsPartyIntegration, IBelvoVioEsMessagesIntegration, IBelvoVioEsTimesheetIntegration, IBelvoVioEsDocumentsIntegration, IBelvoVioMatterSecurityIntgration, IBelvoVioEsDocumentSecurityIntegration, IBelvoVioEsUserIntegration
    {
        IStoredProcToEvents<LegacyLeapStaffAssociatedWithMatterEvent> LegacyLeapStaffAssociatedWithMatterEventsGenerator { get; }
    }
}
