/*
 * Generators that turn stored procedure output into matter document add, update and remove events
 * and into document security rule add and remove events. The properties named Deleted produce
 * events named Removed.
 */
using MelnoMex.BelvoVio.Domain.Client.Matter.Events;
using MelnoMex.BelvoVio.Client.App.Matter.Events;

namespace MelnoMex.BelvoVio.Domain.System.Integration
{
    public interface IBelvoVioEsDocumentsIntegration
    {
        IStoredProcToEvents<MatterDocumentAdded> MatterDocumentAddedGenerator { get; }
        IStoredProcToEvents<MatterDocumentUpdated> MatterDocumentUpdatedGenerator { get; }
        IStoredProcToEvents<MatterDocumentRemoved> MatterDocumentDeletedGenerator { get; }
        IStoredProcToEvents<DocumentSecurityRuleAdded> DocumentSecurityRuleAddedGenerator { get; }
        IStoredProcToEvents<DocumentSecurityRuleRemoved> DocumentSecurityRuleDeletedGenerator { get; }
    }
}
